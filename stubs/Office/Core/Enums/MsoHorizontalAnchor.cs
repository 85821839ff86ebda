// Stand-in for the shared Office enumerations (Microsoft.Office.Core): MsoHorizontalAnchor, with the values Office gives its members.
namespace Microsoft.Office.Core
{
    public enum MsoHorizontalAnchor
    {
        msoAnchorNone = 1
    }
}
