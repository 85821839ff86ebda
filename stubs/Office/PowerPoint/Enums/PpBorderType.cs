// Stand-in for the PowerPoint enumerations (Microsoft.Office.Interop.PowerPoint): PpBorderType, with the values Office gives its members.
namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpBorderType
    {
        ppBorderTop = 1,
        ppBorderLeft = 2,
        ppBorderBottom = 3,
        ppBorderRight = 4,
        ppBorderDiagonalDown = 5,
        ppBorderDiagonalUp = 6
    }
}
