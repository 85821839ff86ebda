// Stand-in for the Excel enumerations (Microsoft.Office.Interop.Excel): XlPasteType, with the values Office gives its members.
namespace Microsoft.Office.Interop.Excel
{
    public enum XlPasteType
    {
        xlPasteAll = -4104,
        xlPasteValues = -4163,
        xlPasteFormats = -4122,
        xlPasteColumnWidths = 8
    }
}
