// Stand-in for the shared Office enumerations (Microsoft.Office.Core): MsoTextCaps, with the values Office gives its members.
namespace Microsoft.Office.Core
{
    public enum MsoTextCaps
    {
        msoNoCaps = 0
    }
}
