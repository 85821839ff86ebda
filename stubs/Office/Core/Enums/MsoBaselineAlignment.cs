// Stand-in for the shared Office enumerations (Microsoft.Office.Core): MsoBaselineAlignment, with the values Office gives its members.
namespace Microsoft.Office.Core
{
    public enum MsoBaselineAlignment
    {
        msoBaselineAlignAuto = 5
    }
}
