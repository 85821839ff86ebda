// Stand-in for the shared Office enumerations (Microsoft.Office.Core): MsoHyperlinkType, with the values Office gives its members.
namespace Microsoft.Office.Core
{
    public enum MsoHyperlinkType
    {
        msoHyperlinkRange = 0,
        msoHyperlinkShape = 1
    }
}
