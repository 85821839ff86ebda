// Stand-in for the PowerPoint enumerations (Microsoft.Office.Interop.PowerPoint): PpGuideOrientation, with the values Office gives its members.
namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpGuideOrientation
    {
        ppHorizontalGuide = 1
    }
}
