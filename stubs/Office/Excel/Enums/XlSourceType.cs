// Stand-in for the Excel enumerations (Microsoft.Office.Interop.Excel): XlSourceType, with the values Office gives its members.
namespace Microsoft.Office.Interop.Excel
{
    public enum XlSourceType
    {
        xlSourceWorkbook = 0,
        xlSourceSheet = 1
    }
}
