// Stand-in for the shared Office enumerations (Microsoft.Office.Core): MsoHorizontalAnchor, with the values Office gives its members.
namespace Microsoft.Office.Core
{
    public enum MsoHorizontalAnchor
    {
        msoHorizontalAnchorMixed = -2,
        msoAnchorNone = 1,
        msoAnchorCenter = 2
    }
}
