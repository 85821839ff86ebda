// Stand-in for the Excel object model (Microsoft.Office.Interop.Excel): holds in memory what the add-in sets and reads back.
namespace Microsoft.Office.Interop.Excel
{
    // The stand-in builds no pivot tables: Range.PivotTable finds none, as Excel outside a pivot table.
    public class PivotTable
    {
        internal PivotTable(Range tableRange1)
        {
            TableRange1 = tableRange1;
        }

        public Range TableRange1 { get; }
    }
}
