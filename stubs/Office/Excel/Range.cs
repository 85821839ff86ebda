// Stand-in for the Excel object model (Microsoft.Office.Interop.Excel): holds in memory what the add-in sets and reads back.
using System;
using System.Collections;
using System.Linq;

namespace Microsoft.Office.Interop.Excel
{
    public class Range : IEnumerable
    {
        private readonly Worksheet _sheet;
        private readonly RangeKind _kind;

        internal Range(Worksheet sheet, int row1, int column1, int row2, int column2, RangeKind kind)
        {
            _sheet = sheet;
            Row = Math.Min(row1, row2);
            Column = Math.Min(column1, column2);
            LastRow = Math.Max(row1, row2);
            LastColumn = Math.Max(column1, column2);
            _kind = kind;
        }

        public Worksheet Worksheet => _sheet;

        public Application Application => _sheet.Application;

        public object Parent => _sheet;

        public int Row { get; }

        public int Column { get; }

        public int Count
        {
            get
            {
                long count = _kind == RangeKind.Rows ? RowCount : _kind == RangeKind.Columns ? ColumnCount : (long)RowCount * ColumnCount;
                // Capped at int.MaxValue, so a whole sheet gives a number here where Excel's Count
                // raises an overflow error.
                return (int)Math.Min(count, int.MaxValue);
            }
        }

        public Range Cells => new Range(_sheet, Row, Column, LastRow, LastColumn, RangeKind.Cells);

        public Range Rows => new Range(_sheet, Row, Column, LastRow, LastColumn, RangeKind.Rows);

        public Range Columns => new Range(_sheet, Row, Column, LastRow, LastColumn, RangeKind.Columns);

        public Range EntireRow => new Range(_sheet, Row, 1, LastRow, Worksheet.MaxColumns, RangeKind.Rows);

        public Range EntireColumn => new Range(_sheet, 1, Column, Worksheet.MaxRows, LastColumn, RangeKind.Columns);

        // A single cell gives its value; several cells give a 1-based object[rows, columns].
        public object Value
        {
            get
            {
                if (RowCount == 1 && ColumnCount == 1)
                {
                    return CellValue(Row, Column);
                }
                var values = (object[,])Array.CreateInstance(typeof(object), new[] { RowCount, ColumnCount }, new[] { 1, 1 });
                for (int r = 1; r <= RowCount; r++)
                {
                    for (int c = 1; c <= ColumnCount; c++)
                    {
                        values[r, c] = CellValue(Row + r - 1, Column + c - 1);
                    }
                }
                return values;
            }
            set
            {
                if (value is object[,] values)
                {
                    int rowBase = values.GetLowerBound(0);
                    int columnBase = values.GetLowerBound(1);
                    // Only the overlap of range and array is written. Cells outside a smaller
                    // array keep their old values, where Excel fills them with #N/A.
                    for (int r = 0; r < Math.Min(RowCount, values.GetLength(0)); r++)
                    {
                        for (int c = 0; c < Math.Min(ColumnCount, values.GetLength(1)); c++)
                        {
                            SetCellValue(Row + r, Column + c, values[rowBase + r, columnBase + c]);
                        }
                    }
                    return;
                }
                for (int r = Row; r <= LastRow; r++)
                {
                    for (int c = Column; c <= LastColumn; c++)
                    {
                        SetCellValue(r, c, value);
                    }
                }
            }
        }

        public object Value2
        {
            // Same as Value, so a DateTime stored in a cell comes back as a DateTime; Excel's
            // Value2 gives dates and currency as doubles.
            get { return Value; }
            set { Value = value; }
        }

        /// <summary>
        /// Uses only the top-left cell and formats it with Convert.ToString, not with any number
        /// format.
        /// </summary>
        public string Text => Convert.ToString(CellValue(Row, Column)) ?? string.Empty;

        // true when the range is one merged area, false when no cell is merged, DBNull when mixed.
        public object MergeCells
        {
            get
            {
                var touching = _sheet.MergedAreas.Where(Intersects).ToList();
                if (touching.Count == 0)
                {
                    return false;
                }
                if (touching.Count == 1 && touching[0].Covers(this) && Covers(touching[0]))
                {
                    return true;
                }
                return DBNull.Value;
            }
        }

        public Range MergeArea => _sheet.MergedAreas.FirstOrDefault(a => a.Contains(Row, Column)) ?? new Range(_sheet, Row, Column, Row, Column, RangeKind.Cells);

        // The stand-in computes nothing: a formula is kept as the cell's text.
        public object Formula
        {
            get { return Value; }
            set { Value = value; }
        }

        public object FormulaLocal
        {
            get { return Value; }
            set { Value = value; }
        }

        // Whole columns hide columns; rows and cells hide their rows.
        public bool Hidden
        {
            get
            {
                return RowCount == Worksheet.MaxRows
                    ? Enumerable.Range(Column, ColumnCount).All(_sheet.HiddenColumns.Contains)
                    : Enumerable.Range(Row, RowCount).All(_sheet.HiddenRows.Contains);
            }
            set
            {
                var hidden = RowCount == Worksheet.MaxRows ? _sheet.HiddenColumns : _sheet.HiddenRows;
                foreach (int i in RowCount == Worksheet.MaxRows ? Enumerable.Range(Column, ColumnCount) : Enumerable.Range(Row, RowCount))
                {
                    if (value)
                    {
                        hidden.Add(i);
                    }
                    else
                    {
                        hidden.Remove(i);
                    }
                }
            }
        }

        public Validation Validation => _sheet.Validations.FirstOrDefault(a => a.Area.Contains(Row, Column)) ?? new Validation(this);

        public ListObject ListObject => _sheet.ListObjects.Cast<ListObject>().FirstOrDefault(a => a.Range.Contains(Row, Column));

        /// <summary>
        /// Always throws here; Excel throws only for a cell outside every PivotTable.
        /// </summary>
        public PivotTable PivotTable => throw new System.Runtime.InteropServices.COMException("Unable to get the PivotTable property of the Range class");

        internal int LastRow { get; }

        internal int LastColumn { get; }

        private int RowCount => LastRow - Row + 1;

        private int ColumnCount => LastColumn - Column + 1;

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public Range this[object RowIndex, object ColumnIndex = null] => Item(RowIndex, ColumnIndex);

        // Addresses resolve from this range's top-left cell (absolute on a whole sheet); numbers index cells, rows or columns.
        public Range Item(object RowIndex, object ColumnIndex = null)
        {
            if (RowIndex is string || RowIndex is Range)
            {
                Range first = Resolve(RowIndex);
                if (ColumnIndex == null || ColumnIndex is System.Reflection.Missing)
                {
                    return first;
                }
                Range second = Resolve(ColumnIndex);
                return new Range(_sheet, Math.Min(first.Row, second.Row), Math.Min(first.Column, second.Column), Math.Max(first.LastRow, second.LastRow), Math.Max(first.LastColumn, second.LastColumn), RangeKind.Cells);
            }
            int index = Convert.ToInt32(RowIndex);
            if (ColumnIndex != null && !(ColumnIndex is System.Reflection.Missing))
            {
                int column = Convert.ToInt32(ColumnIndex);
                return new Range(_sheet, Row + index - 1, Column + column - 1, Row + index - 1, Column + column - 1, RangeKind.Cells);
            }
            switch (_kind)
            {
                case RangeKind.Rows:
                    return new Range(_sheet, Row + index - 1, Column, Row + index - 1, LastColumn, RangeKind.Cells);
                case RangeKind.Columns:
                    return new Range(_sheet, Row, Column + index - 1, LastRow, Column + index - 1, RangeKind.Cells);
                default:
                    int r = Row + (index - 1) / ColumnCount;
                    int c = Column + (index - 1) % ColumnCount;
                    return new Range(_sheet, r, c, r, c, RangeKind.Cells);
            }
        }

        public object get_Value(object RangeValueDataType = null)
        {
            return Value;
        }

        public void set_Value(object RangeValueDataType, object value)
        {
            Value = value;
        }

        public string get_Address(object RowAbsolute = null, object ColumnAbsolute = null, XlReferenceStyle ReferenceStyle = XlReferenceStyle.xlA1, object External = null, object RelativeTo = null)
        {
            // ReferenceStyle and RelativeTo are ignored, so xlR1C1 still yields an A1-style
            // address.
            string address = A1Address.Format(Row, Column, LastRow, LastColumn, IsTrue(RowAbsolute), IsTrue(ColumnAbsolute));
            return IsTrue(External, false) ? "[" + ((Workbook)_sheet.Parent).Name + "]" + _sheet.Name + "!" + address : address;
        }

        public Range SpecialCells(XlCellType Type, object Value = null)
        {
            if (Type != XlCellType.xlCellTypeLastCell)
            {
                throw new NotSupportedException("The Excel stand-in finds only xlCellTypeLastCell.");
            }
            int row = _sheet.Values.Count == 0 ? 1 : _sheet.Values.Keys.Max(a => a.Item1);
            int column = _sheet.Values.Count == 0 ? 1 : _sheet.Values.Keys.Max(a => a.Item2);
            return new Range(_sheet, row, column, row, column, RangeKind.Cells);
        }

        public object AutoFilter(object Field = null, object Criteria1 = null, object Operator = null, object Criteria2 = null, object VisibleDropDown = null)
        {
            // Every call toggles the sheet's filter and ignores its arguments, so a call with
            // Field and Criteria1 on a filtered range turns the filter off. Excel would apply the
            // criteria, and no rows are ever hidden here.
            _sheet.AutoFilter = _sheet.AutoFilter == null ? new AutoFilter(new Range(_sheet, Row, Column, LastRow, LastColumn, RangeKind.Cells)) : null;
            return true;
        }

        public object Clear()
        {
            // Only values are removed, the same as ClearContents; merged areas, validations and
            // hidden rows stay, while Excel's Clear also removes formats.
            foreach (var key in _sheet.Values.Keys.Where(a => Contains(a.Item1, a.Item2)).ToList())
            {
                _sheet.Values.Remove(key);
            }
            return null;
        }

        public object ClearContents()
        {
            return Clear();
        }

        public object Select()
        {
            // The sheet is activated first, so selecting on an inactive sheet succeeds here, where
            // Excel's Select fails.
            _sheet.Selection = Cells;
            _sheet.Activate();
            Application.OnSelectionChange(_sheet, Cells);
            return true;
        }

        public object Copy(object Destination = null)
        {
            // Destination is ignored: nothing is pasted anywhere, the range is only remembered for
            // PasteSpecial.
            Application.Clipboard = Cells;
            return true;
        }

        // Pastes the values of the copied range; widths and formats are not held here.
        public object PasteSpecial(XlPasteType Paste = XlPasteType.xlPasteAll, XlPasteSpecialOperation Operation = XlPasteSpecialOperation.xlPasteSpecialOperationNone, object SkipBlanks = null, object Transpose = null)
        {
            Range source = Application.Clipboard;
            // SkipBlanks, Transpose and Operation are ignored, and paste types other than
            // xlPasteValues and xlPasteAll paste nothing.
            if (source != null && (Paste == XlPasteType.xlPasteValues || Paste == XlPasteType.xlPasteAll))
            {
                new Range(_sheet, Row, Column, Row + source.RowCount - 1, Column + source.ColumnCount - 1, RangeKind.Cells).Value = source.Value;
            }
            return true;
        }

        public object AutoFit()
        {
            // Does nothing, since no widths or heights are held here.
            return true;
        }

        public IEnumerator GetEnumerator()
        {
            for (int i = 1; i <= Count; i++)
            {
                yield return Item(i);
            }
        }

        internal bool Contains(int row, int column)
        {
            return row >= Row && row <= LastRow && column >= Column && column <= LastColumn;
        }

        internal bool Covers(Range other)
        {
            return Contains(other.Row, other.Column) && Contains(other.LastRow, other.LastColumn);
        }

        internal bool Intersects(Range other)
        {
            return other.Row <= LastRow && other.LastRow >= Row && other.Column <= LastColumn && other.LastColumn >= Column;
        }

        private Range Resolve(object reference)
        {
            if (reference is Range range)
            {
                return range;
            }
            A1Address.Parse((string)reference, out int r1, out int c1, out int r2, out int c2);
            return new Range(_sheet, Row + r1 - 1, Column + c1 - 1, Row + r2 - 1, Column + c2 - 1, RangeKind.Cells);
        }

        private object CellValue(int row, int column)
        {
            return _sheet.Values.TryGetValue(Tuple.Create(row, column), out object value) ? value : null;
        }

        private void SetCellValue(int row, int column, object value)
        {
            var key = Tuple.Create(row, column);
            if (value == null || value is string text && text.Length == 0)
            {
                _sheet.Values.Remove(key);
            }
            else
            {
                _sheet.Values[key] = value;
            }
        }

        private static bool IsTrue(object value, bool missing = true)
        {
            if (value == null || value is System.Reflection.Missing)
            {
                return missing;
            }
            return Convert.ToBoolean(value);
        }
    }
}
