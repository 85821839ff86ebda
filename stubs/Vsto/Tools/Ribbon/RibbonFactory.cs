// Stand-in for the VSTO runtime (Microsoft.Office.Tools.Ribbon.RibbonFactory): creates designer ribbons, which the add-ins don't use.
namespace Microsoft.Office.Tools.Ribbon
{
    public class RibbonFactory
    {
    }
}
