// Stand-in for the shared Office enumerations (Microsoft.Office.Core): MsoTextStrike, with the values Office gives its members.
namespace Microsoft.Office.Core
{
    public enum MsoTextStrike
    {
        msoNoStrike = 0
    }
}
