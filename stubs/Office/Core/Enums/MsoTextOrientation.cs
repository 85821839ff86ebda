// Stand-in for the shared Office enumerations (Microsoft.Office.Core): MsoTextOrientation, with the values Office gives its members.
namespace Microsoft.Office.Core
{
    public enum MsoTextOrientation
    {
        msoTextOrientationMixed = -2,
        msoTextOrientationHorizontal = 1,
        msoTextOrientationUpward = 2,
        msoTextOrientationDownward = 3,
        msoTextOrientationVerticalFarEast = 4,
        msoTextOrientationVertical = 5,
        msoTextOrientationHorizontalRotatedFarEast = 6
    }
}
