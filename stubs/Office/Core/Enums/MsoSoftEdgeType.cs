// Stand-in for the shared Office enumerations (Microsoft.Office.Core): MsoSoftEdgeType, with the values Office gives its members.
namespace Microsoft.Office.Core
{
    public enum MsoSoftEdgeType
    {
        msoSoftEdgeTypeMixed = -2,
        msoSoftEdgeTypeNone = 0,
        msoSoftEdgeType1 = 1,
        msoSoftEdgeType2 = 2,
        msoSoftEdgeType3 = 3,
        msoSoftEdgeType4 = 4,
        msoSoftEdgeType5 = 5,
        msoSoftEdgeType6 = 6
    }
}
