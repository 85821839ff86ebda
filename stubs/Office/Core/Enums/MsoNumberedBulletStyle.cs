// Stand-in for the shared Office enumerations (Microsoft.Office.Core): MsoNumberedBulletStyle, with the values Office gives its members.
namespace Microsoft.Office.Core
{
    public enum MsoNumberedBulletStyle
    {
        msoBulletStyleMixed = -2,
        msoBulletAlphaLCPeriod = 0,
        msoBulletAlphaUCPeriod = 1,
        msoBulletArabicParenRight = 2,
        msoBulletArabicPeriod = 3,
        msoBulletRomanLCParenBoth = 4,
        msoBulletRomanLCParenRight = 5,
        msoBulletRomanLCPeriod = 6,
        msoBulletRomanUCPeriod = 7,
        msoBulletAlphaLCParenBoth = 8,
        msoBulletAlphaLCParenRight = 9,
        msoBulletAlphaUCParenBoth = 10,
        msoBulletAlphaUCParenRight = 11,
        msoBulletArabicParenBoth = 12,
        msoBulletArabicPlain = 13
    }
}
