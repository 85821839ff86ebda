// Stand-in for the Excel enumerations (Microsoft.Office.Interop.Excel): XlSourceType, with the values Office gives its members.
namespace Microsoft.Office.Interop.Excel
{
    public enum XlSourceType
    {
        xlSourceWorkbook = 0,
        xlSourceSheet = 1,
        xlSourcePrintArea = 2,
        xlSourceAutoFilter = 3,
        xlSourceRange = 4,
        xlSourceChart = 5,
        xlSourcePivotTable = 6,
        xlSourceQuery = 7
    }
}
