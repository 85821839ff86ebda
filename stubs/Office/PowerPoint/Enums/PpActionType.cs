// Stand-in for the PowerPoint enumerations (Microsoft.Office.Interop.PowerPoint): PpActionType, with the values Office gives its members.
namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpActionType
    {
        ppActionNone = 0,
        ppActionHyperlink = 7,
        ppActionNamedSlideShow = 10
    }
}
