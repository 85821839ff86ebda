// Stand-in for the PowerPoint enumerations (Microsoft.Office.Interop.PowerPoint): PpSlideLayout, with the values Office gives its members.
namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpSlideLayout
    {
        ppLayoutTitle = 1,
        ppLayoutText = 2,
        ppLayoutTitleOnly = 11,
        ppLayoutBlank = 12,
        ppLayoutSectionHeader = 33,
        ppLayoutCustom = 32
    }
}
