// Stand-in for the shared Office enumerations (Microsoft.Office.Core): MsoFillType, with the values Office gives its members.
namespace Microsoft.Office.Core
{
    public enum MsoFillType
    {
        msoFillSolid = 1,
        msoFillPatterned = 2,
        msoFillGradient = 3,
        msoFillTextured = 4
    }
}
