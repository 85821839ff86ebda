// Stand-in for the shared Office enumerations (Microsoft.Office.Core): MsoBulletType, with the values Office gives its members.
namespace Microsoft.Office.Core
{
    public enum MsoBulletType
    {
        msoBulletNone = 0,
        msoBulletUnnumbered = 1,
        msoBulletNumbered = 2
    }
}
