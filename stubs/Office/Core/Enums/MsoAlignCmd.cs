// Stand-in for the shared Office enumerations (Microsoft.Office.Core): MsoAlignCmd, with the values Office gives its members.
namespace Microsoft.Office.Core
{
    public enum MsoAlignCmd
    {
        msoAlignLefts = 0,
        msoAlignCenters = 1,
        msoAlignRights = 2,
        msoAlignTops = 3,
        msoAlignMiddles = 4,
        msoAlignBottoms = 5
    }
}
