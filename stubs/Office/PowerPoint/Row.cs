// Stand-in for the PowerPoint object model (Microsoft.Office.Interop.PowerPoint): holds in memory what the add-in sets and reads back.
namespace Microsoft.Office.Interop.PowerPoint
{
    public class Row
    {
        private readonly Table _table;

        internal Row(Table table)
        {
            _table = table;
        }

        public object Parent => _table;

        public float Height { get; set; }

        public CellRange Cells => new CellRange(_table.RowCells(_table.Rows.IndexOf(this)));
    }
}
