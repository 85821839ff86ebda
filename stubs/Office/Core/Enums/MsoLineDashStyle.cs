// Stand-in for the shared Office enumerations (Microsoft.Office.Core): MsoLineDashStyle, with the values Office gives its members.
namespace Microsoft.Office.Core
{
    public enum MsoLineDashStyle
    {
        msoLineDashStyleMixed = -2,
        msoLineSolid = 1,
        msoLineSquareDot = 2,
        msoLineRoundDot = 3,
        msoLineDash = 4,
        msoLineDashDot = 5,
        msoLineDashDotDot = 6,
        msoLineLongDash = 7,
        msoLineLongDashDot = 8,
        msoLineLongDashDotDot = 9,
        msoLineSysDash = 10,
        msoLineSysDot = 11,
        msoLineSysDashDot = 12
    }
}
