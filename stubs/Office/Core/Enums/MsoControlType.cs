// Stand-in for the shared Office enumerations (Microsoft.Office.Core): MsoControlType, with the values Office gives its members.
namespace Microsoft.Office.Core
{
    public enum MsoControlType
    {
        msoControlButton = 1,
        msoControlSplitDropdown = 6
    }
}
