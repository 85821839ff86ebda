// Stand-in for the Office ribbon interface (Microsoft.Office.Core.IRibbonUI): the host hands it to the add-in's onLoad callback.
namespace Microsoft.Office.Core
{
    public interface IRibbonUI
    {
        void Invalidate();

        void InvalidateControl(string ControlID);

        void ActivateTab(string ControlID);
    }
}
