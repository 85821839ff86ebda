// Stand-in for the shared Office enumerations (Microsoft.Office.Core): MsoGradientStyle, with the values Office gives its members.
namespace Microsoft.Office.Core
{
    public enum MsoGradientStyle
    {
        msoGradientMixed = -2,
        msoGradientHorizontal = 1,
        msoGradientVertical = 2,
        msoGradientDiagonalUp = 3,
        msoGradientDiagonalDown = 4,
        msoGradientFromCorner = 5,
        msoGradientFromTitle = 6,
        msoGradientFromCenter = 7
    }
}
