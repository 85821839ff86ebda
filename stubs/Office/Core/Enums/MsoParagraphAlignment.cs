// Stand-in for the shared Office enumerations (Microsoft.Office.Core): MsoParagraphAlignment, with the values Office gives its members.
namespace Microsoft.Office.Core
{
    public enum MsoParagraphAlignment
    {
        msoAlignLeft = 1
    }
}
