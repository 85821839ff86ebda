// Stand-in for the Excel object model (Microsoft.Office.Interop.Excel): holds in memory what the add-in sets and reads back.
namespace Microsoft.Office.Interop.Excel
{
    // The creatable class behind Application, as in the interop assembly.
    public class ApplicationClass : Application
    {
    }
}
