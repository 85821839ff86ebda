// Stand-in for the shared Office enumerations (Microsoft.Office.Core): MsoSoftEdgeType, with the values Office gives its members.
namespace Microsoft.Office.Core
{
    public enum MsoSoftEdgeType
    {
        msoSoftEdgeTypeNone = 0
    }
}
