// Stand-in for the shared Office enumerations (Microsoft.Office.Core): MsoZOrderCmd, with the values Office gives its members.
namespace Microsoft.Office.Core
{
    public enum MsoZOrderCmd
    {
        msoBringToFront = 0,
        msoSendToBack = 1
    }
}
