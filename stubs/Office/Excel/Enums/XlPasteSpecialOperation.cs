// Stand-in for the Excel enumerations (Microsoft.Office.Interop.Excel): XlPasteSpecialOperation, with the values Office gives its members.
namespace Microsoft.Office.Interop.Excel
{
    public enum XlPasteSpecialOperation
    {
        xlPasteSpecialOperationNone = -4142
    }
}
