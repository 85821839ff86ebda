// Stand-in for the shared Office enumerations (Microsoft.Office.Core): MsoPatternType, with the values Office gives its members.
namespace Microsoft.Office.Core
{
    public enum MsoPatternType
    {
        msoPatternMixed = -2
    }
}
