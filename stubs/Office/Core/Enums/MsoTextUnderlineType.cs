// Stand-in for the shared Office enumerations (Microsoft.Office.Core): MsoTextUnderlineType, with the values Office gives its members.
namespace Microsoft.Office.Core
{
    public enum MsoTextUnderlineType
    {
        msoNoUnderline = 0
    }
}
