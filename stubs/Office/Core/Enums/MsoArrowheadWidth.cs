// Stand-in for the shared Office enumerations (Microsoft.Office.Core): MsoArrowheadWidth, with the values Office gives its members.
namespace Microsoft.Office.Core
{
    public enum MsoArrowheadWidth
    {
        msoArrowheadWidthMixed = -2,
        msoArrowheadNarrow = 1,
        msoArrowheadWidthMedium = 2,
        msoArrowheadWide = 3
    }
}
