// Stand-in for the shared Office enumerations (Microsoft.Office.Core): MsoPatternType, with the values Office gives its members.
namespace Microsoft.Office.Core
{
    public enum MsoPatternType
    {
        msoPatternMixed = -2,
        msoPattern5Percent = 1,
        msoPattern10Percent = 2,
        msoPattern20Percent = 3,
        msoPattern25Percent = 4,
        msoPattern30Percent = 5,
        msoPattern40Percent = 6,
        msoPattern50Percent = 7
    }
}
