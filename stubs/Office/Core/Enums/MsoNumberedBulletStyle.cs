// Stand-in for the shared Office enumerations (Microsoft.Office.Core): MsoNumberedBulletStyle, with the values Office gives its members.
namespace Microsoft.Office.Core
{
    public enum MsoNumberedBulletStyle
    {
        msoBulletAlphaLCPeriod = 0,
        msoBulletArabicPeriod = 3
    }
}
