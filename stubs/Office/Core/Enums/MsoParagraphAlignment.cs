// Stand-in for the shared Office enumerations (Microsoft.Office.Core): MsoParagraphAlignment, with the values Office gives its members.
namespace Microsoft.Office.Core
{
    public enum MsoParagraphAlignment
    {
        msoAlignMixed = -2,
        msoAlignLeft = 1,
        msoAlignCenter = 2,
        msoAlignRight = 3,
        msoAlignJustify = 4,
        msoAlignDistribute = 5,
        msoAlignThaiDistribute = 6,
        msoAlignJustifyLow = 7
    }
}
