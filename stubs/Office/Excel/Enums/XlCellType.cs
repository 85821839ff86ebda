// Stand-in for the Excel enumerations (Microsoft.Office.Interop.Excel): XlCellType, with the values Office gives its members.
namespace Microsoft.Office.Interop.Excel
{
    public enum XlCellType
    {
        xlCellTypeLastCell = 11
    }
}
