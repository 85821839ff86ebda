// Stand-in for the shared Office enumerations (Microsoft.Office.Core): MsoLineStyle, with the values Office gives its members.
namespace Microsoft.Office.Core
{
    public enum MsoLineStyle
    {
        msoLineStyleMixed = -2,
        msoLineSingle = 1,
        msoLineThinThin = 2,
        msoLineThinThick = 3,
        msoLineThickThin = 4,
        msoLineThickBetweenThin = 5
    }
}
