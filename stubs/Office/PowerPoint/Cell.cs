// Stand-in for the PowerPoint object model (Microsoft.Office.Interop.PowerPoint): holds in memory what the add-in sets and reads back.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Cell
    {
        private readonly Shape _tableShape;
        private readonly Shape _shape;

        internal Cell(Shape tableShape)
        {
            _tableShape = tableShape;
            _shape = new Shape(tableShape.Root, MsoShapeType.msoAutoShape) { AutoShapeType = MsoAutoShapeType.msoShapeRectangle };
        }

        public object Parent => _tableShape.Table;

        // The cell's shape lies where its row and column are in the table.
        public Shape Shape => _tableShape.HasTable == MsoTriState.msoTrue ? _tableShape.Table.Place(this, _shape) : _shape;

        public Borders Borders { get; } = new Borders();

        public bool Selected { get; private set; }

        // PowerPoint selects this one cell: it replaces the table's cell selection.
        public void Select()
        {
            Table table = _tableShape.Table;
            for (int row = 1; row <= table.Rows.Count; row++)
            {
                foreach (Cell cell in table.RowCells(row))
                {
                    cell.Selected = false;
                }
            }
            Selected = true;
            _tableShape.Select();
        }

        internal void CopyTo(Cell target)
        {
            StateCopier.Copy(Shape.Fill, target.Shape.Fill);
            Shape.TextFrame2.CopyTo(target.Shape.TextFrame2);
            Borders.CopyTo(target.Borders);
        }
    }
}
