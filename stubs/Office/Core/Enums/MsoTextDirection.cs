// Stand-in for the shared Office enumerations (Microsoft.Office.Core): MsoTextDirection, with the values Office gives its members.
namespace Microsoft.Office.Core
{
    public enum MsoTextDirection
    {
        msoTextDirectionLeftToRight = 1
    }
}
