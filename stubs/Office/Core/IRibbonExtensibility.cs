// Stand-in for the Office ribbon interface (Microsoft.Office.Core.IRibbonExtensibility): the add-in's Ribbon implements it.
namespace Microsoft.Office.Core
{
    public interface IRibbonExtensibility
    {
        string GetCustomUI(string RibbonID);
    }
}
