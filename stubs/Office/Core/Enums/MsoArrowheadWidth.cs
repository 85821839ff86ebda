// Stand-in for the shared Office enumerations (Microsoft.Office.Core): MsoArrowheadWidth, with the values Office gives its members.
namespace Microsoft.Office.Core
{
    public enum MsoArrowheadWidth
    {
        msoArrowheadWidthMedium = 2
    }
}
