// Stand-in for the PowerPoint enumerations (Microsoft.Office.Interop.PowerPoint): PpSelectionType, with the values Office gives its members.
namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpSelectionType
    {
        ppSelectionNone = 0,
        ppSelectionSlides = 1,
        ppSelectionShapes = 2,
        ppSelectionText = 3
    }
}
