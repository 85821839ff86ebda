// Stand-in for the shared Office object model (Microsoft.Office.Core): enum values as Office gives them.
namespace Microsoft.Office.Core
{
    public enum MsoCTPDockPositionRestrict
    {
        msoCTPDockPositionRestrictNone = 0,
        msoCTPDockPositionRestrictNoChange = 1
    }
}
