// Stand-in for the shared Office enumerations (Microsoft.Office.Core): MsoLineStyle, with the values Office gives its members.
namespace Microsoft.Office.Core
{
    public enum MsoLineStyle
    {
        msoLineSingle = 1
    }
}
