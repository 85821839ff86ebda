// Stand-in for the VSTO runtime (Microsoft.Office.Tools.Excel.ApplicationFactory): the factory VSTO hands an Excel add-in.
namespace Microsoft.Office.Tools.Excel
{
    public class ApplicationFactory : Factory
    {
    }
}
