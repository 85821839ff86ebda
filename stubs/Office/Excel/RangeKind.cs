// Stand-in for the Excel object model (Microsoft.Office.Interop.Excel): holds in memory what the add-in sets and reads back.
namespace Microsoft.Office.Interop.Excel
{
    // What a Range enumerates and indexes by a single number: its cells, its rows or its columns.
    internal enum RangeKind
    {
        Cells,
        Rows,
        Columns,
    }
}
