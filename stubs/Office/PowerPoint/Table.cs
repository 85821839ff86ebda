// Stand-in for the PowerPoint object model (Microsoft.Office.Interop.PowerPoint): holds in memory what the add-in sets and reads back.
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Table
    {
        private readonly Shape _shape;
        private readonly List<List<Cell>> _cells = new List<List<Cell>>();

        internal Table(Shape shape, int rows, int columns)
        {
            _shape = shape;
            Rows = new Rows(this);
            Columns = new Columns(this);
            for (int c = 0; c < columns; c++)
            {
                Columns.AddColumn(_shape.Width / columns, c);
            }
            for (int r = 0; r < rows; r++)
            {
                Rows.AddRow(_shape.Height / rows, r);
            }
        }

        public object Parent => _shape;

        public Rows Rows { get; }

        public Columns Columns { get; }

        public bool FirstRow { get; set; } = true;

        public bool FirstCol { get; set; }

        public bool LastRow { get; set; }

        public bool LastCol { get; set; }

        public bool HorizBanding { get; set; } = true;

        public bool VertBanding { get; set; }

        public Cell Cell(int Row, int Column)
        {
            // A row or column outside the table throws the list's ArgumentOutOfRangeException
            // here, where PowerPoint raises a COMException.
            return _cells[Row - 1][Column - 1];
        }

        internal Shape Place(Cell cell, Shape shape)
        {
            int row = _cells.FindIndex(a => a.Contains(cell));
            if (row >= 0)
            {
                int column = _cells[row].IndexOf(cell);
                shape.Left = _shape.Left + Enumerable.Range(1, column).Sum(c => Columns[c].Width);
                shape.Top = _shape.Top + Enumerable.Range(1, row).Sum(r => Rows[r].Height);
                shape.Width = Columns[column + 1].Width;
                shape.Height = Rows[row + 1].Height;
            }
            return shape;
        }

        internal IEnumerable<Cell> RowCells(int row)
        {
            return _cells[row - 1];
        }

        internal void InsertRow(int index)
        {
            _cells.Insert(index, Enumerable.Range(0, Columns.Count).Select(_ => new Cell(_shape)).ToList());
        }

        internal void InsertColumn(int index)
        {
            foreach (List<Cell> row in _cells)
            {
                row.Insert(index, new Cell(_shape));
            }
        }

        internal Table CloneFor(Shape shape)
        {
            var copy = new Table(shape, Rows.Count, Columns.Count)
            {
                FirstRow = FirstRow,
                FirstCol = FirstCol,
                LastRow = LastRow,
                LastCol = LastCol,
                HorizBanding = HorizBanding,
                VertBanding = VertBanding,
            };
            for (int r = 1; r <= Rows.Count; r++)
            {
                copy.Rows[r].Height = Rows[r].Height;
                for (int c = 1; c <= Columns.Count; c++)
                {
                    Cell(r, c).CopyTo(copy.Cell(r, c));
                }
            }
            for (int c = 1; c <= Columns.Count; c++)
            {
                copy.Columns[c].Width = Columns[c].Width;
            }
            return copy;
        }
    }
}
