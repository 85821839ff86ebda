// Stand-in for the shared Office enumerations (Microsoft.Office.Core): MsoArrowheadLength, with the values Office gives its members.
namespace Microsoft.Office.Core
{
    public enum MsoArrowheadLength
    {
        msoArrowheadLengthMedium = 2
    }
}
