// Stand-in for the shared Office enumerations (Microsoft.Office.Core): MsoArrowheadStyle, with the values Office gives its members.
namespace Microsoft.Office.Core
{
    public enum MsoArrowheadStyle
    {
        msoArrowheadStyleMixed = -2,
        msoArrowheadNone = 1,
        msoArrowheadTriangle = 2,
        msoArrowheadOpen = 3,
        msoArrowheadStealth = 4,
        msoArrowheadDiamond = 5,
        msoArrowheadOval = 6
    }
}
