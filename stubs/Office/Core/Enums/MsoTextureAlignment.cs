// Stand-in for the shared Office enumerations (Microsoft.Office.Core): MsoTextureAlignment, with the values Office gives its members.
namespace Microsoft.Office.Core
{
    public enum MsoTextureAlignment
    {
        msoTextureAlignmentMixed = -2,
        msoTextureTopLeft = 0,
        msoTextureTop = 1,
        msoTextureTopRight = 2,
        msoTextureLeft = 3,
        msoTextureCenter = 4,
        msoTextureRight = 5,
        msoTextureBottomLeft = 6,
        msoTextureBottom = 7,
        msoTextureBottomRight = 8
    }
}
