// Stand-in for the shared Office enumerations (Microsoft.Office.Core): MsoVerticalAnchor, with the values Office gives its members.
namespace Microsoft.Office.Core
{
    public enum MsoVerticalAnchor
    {
        msoAnchorTop = 1,
        msoAnchorMiddle = 3
    }
}
