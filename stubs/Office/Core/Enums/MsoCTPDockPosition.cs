// Stand-in for the shared Office object model (Microsoft.Office.Core): enum values as Office gives them.
namespace Microsoft.Office.Core
{
    public enum MsoCTPDockPosition
    {
        msoCTPDockPositionLeft = 0,
        msoCTPDockPositionTop = 1,
        msoCTPDockPositionRight = 2
    }
}
