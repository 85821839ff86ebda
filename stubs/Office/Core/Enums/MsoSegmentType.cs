// Stand-in for the shared Office enumerations (Microsoft.Office.Core): MsoSegmentType, with the values Office gives its members.
namespace Microsoft.Office.Core
{
    public enum MsoSegmentType
    {
        msoSegmentLine = 0
    }
}
