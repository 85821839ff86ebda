// Stand-in for the shared Office enumerations (Microsoft.Office.Core): MsoTextCaps, with the values Office gives its members.
namespace Microsoft.Office.Core
{
    public enum MsoTextCaps
    {
        msoCapsMixed = -2,
        msoNoCaps = 0,
        msoSmallCaps = 1,
        msoAllCaps = 2
    }
}
