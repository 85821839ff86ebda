// Stand-in for the shared Office enumerations (Microsoft.Office.Core): MsoLineDashStyle, with the values Office gives its members.
namespace Microsoft.Office.Core
{
    public enum MsoLineDashStyle
    {
        msoLineSolid = 1
    }
}
