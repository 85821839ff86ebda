// Stand-in for the shared Office enumerations (Microsoft.Office.Core): MsoTextStrike, with the values Office gives its members.
namespace Microsoft.Office.Core
{
    public enum MsoTextStrike
    {
        msoStrikeMixed = -2,
        msoNoStrike = 0,
        msoSingleStrike = 1,
        msoDoubleStrike = 2
    }
}
