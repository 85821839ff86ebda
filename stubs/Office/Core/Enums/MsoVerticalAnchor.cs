// Stand-in for the shared Office enumerations (Microsoft.Office.Core): MsoVerticalAnchor, with the values Office gives its members.
namespace Microsoft.Office.Core
{
    public enum MsoVerticalAnchor
    {
        msoVerticalAnchorMixed = -2,
        msoAnchorTop = 1,
        msoAnchorTopBaseline = 2,
        msoAnchorMiddle = 3,
        msoAnchorBottom = 4,
        msoAnchorBottomBaseLine = 5
    }
}
