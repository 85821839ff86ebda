// Stand-in for the shared Office enumerations (Microsoft.Office.Core): MsoBaselineAlignment, with the values Office gives its members.
namespace Microsoft.Office.Core
{
    public enum MsoBaselineAlignment
    {
        msoBaselineAlignMixed = -2,
        msoBaselineAlignBaseline = 1,
        msoBaselineAlignTop = 2,
        msoBaselineAlignCenter = 3,
        msoBaselineAlignFarEast50 = 4,
        msoBaselineAlignAuto = 5
    }
}
