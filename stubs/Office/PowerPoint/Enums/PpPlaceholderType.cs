// Stand-in for the PowerPoint enumerations (Microsoft.Office.Interop.PowerPoint): PpPlaceholderType, with the values Office gives its members.
namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpPlaceholderType
    {
        ppPlaceholderTitle = 1,
        ppPlaceholderBody = 2,
        ppPlaceholderCenterTitle = 3,
        ppPlaceholderSubtitle = 4,
        ppPlaceholderVerticalTitle = 5,
        ppPlaceholderObject = 7
    }
}
