// Stand-in for the shared Office enumerations (Microsoft.Office.Core): MsoArrowheadStyle, with the values Office gives its members.
namespace Microsoft.Office.Core
{
    public enum MsoArrowheadStyle
    {
        msoArrowheadNone = 1
    }
}
