/*
 * Turns an Excel list object, a worksheet's used area or a DataTable into a DataResult2 of header
 * entries and body items, each tagged with its absolute row and column. Ranges are read one row at
 * a time. A row with no merged cells is read in bulk from its Value2 and Value arrays and zipped
 * with coordinates from FillCellRange. A row that is wholly or partly merged is read cell by cell,
 * so each merged cell can point to the top-left cell of its merge area. Headers use the bulk path
 * but keep only the column.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Pridania.Miriro.Common.Contribution.Models;
using Pridania.Miriro.Common.Extensions;
using Microsoft.Office.Interop.Excel;

namespace Pridania.Miriro.Common.Contribution.Xls
{
    public class DataReaderAdapter
    {
        public DataReaderAdapter() { }

        public DataResult2 ReadListObjectData(ListObject list)
        {
            return new DataResult2(GetHeaderRange(list.HeaderRowRange), GetBodyRange(list.DataBodyRange));
        }

        public DataResult2 ReadSheetData(Worksheet sheet, int headline, int[] rows)
        {
            // The last-cell lookup makes A1 up to that cell cover the whole used area, so every
            // used row is read before the sample filter is applied.
            var range = sheet.Cells.SpecialCells(XlCellType.xlCellTypeLastCell);
            var all = sheet.Range["A1", range];
            // Distinct is needed because ToDictionary throws on duplicate keys, and the dictionary
            // gives constant-time row lookups.
            var samples = rows.Distinct().ToDictionary(x => x, x => x); // Fuer Performance!
            var data = GetBodyRange(all).Where(a => a.Row == headline || samples.ContainsKey(a.Row)).ToArray();
            // Rows indexes from A1, so it matches the sheet row number; the body keeps only rows
            // below the headline, so sample rows at or above it are dropped.
            return new DataResult2(GetHeaderRange((Range)all.Rows[headline]), data.Where(a => a.Row > headline).ToArray());
        }

        public DataResult2 ReadDataTable(System.Data.DataTable dataTable)
        {
            var header = dataTable.Columns.ToEnumerable<DataColumn>().Select((x, i) => new DataHeader(x.ColumnName, i + 1)).ToArray();
            var body = dataTable.Rows.ToEnumerable<DataRow>().SelectMany((o, row) =>
            {
                // The row index is zero-based and row 1 is taken by the column names, so the first
                // DataRow gets row 2; the raw object serves as both value and text.
                return o.ItemArray.Select((d, i) => new DataItem(d, d, row + 2, i + 1));
            }).ToArray();
            return new DataResult2(header, body);
        }

        /// <summary>
        /// Lese eine Range - vorzugsweise Zeilen - von oben nach unten.
        /// </summary>
        private IEnumerable<DataItem> ReadRowsFromRangeOrderedByRows(Range range)
        {
            // The A1 address is split into its corner references; First and Last give the start
            // and end cells.
            var references = range.get_Address(XlReferenceStyle.xlA1).SplitByColon().Select(NumberExcelColumnConverter.ConvertFromA1Notation);
            var cellsDimensions = FillCellRange(references.First(), references.Last());

            // Value2 gives cell values without the Date and Currency conversions that Value
            // applies, so each item carries both forms.
            var values = AsCellArray(range.Value2).Flatten(true).Select(v => v ?? string.Empty); // string.Empty verhindert ein nulliniertes DataItem
            var displayedValues = AsCellArray(range.Value).Flatten(true).Select(t => t ?? string.Empty);

            // Items line up only if the flattened arrays follow FillCellRange's order: rows outer,
            // columns inner.
            var items = cellsDimensions.Zip(values, displayedValues,
                (r, v, t) => new DataItem(v, t, r.AbsoluteRow, r.AbsoluteColumn));

            return items;
        }

        /// <summary>
        /// Lese die Range - vorzugsweise Spalten - von links nach rechts.
        /// </summary>
        private IEnumerable<DataItem> ReadRowsFromRangeOrderedByColumns(Range range)
        {
            var items = new List<DataItem>();
            foreach(Range cell in range.Cells)
            {
                items.AddRange(ReadCell(cell));
            }
            
            return items;
        }

        private IEnumerable<DataHeader> GetHeaderRange(Range range)
        {
            var references = range.get_Address(XlReferenceStyle.xlA1).SplitByColon().Select(NumberExcelColumnConverter.ConvertFromA1Notation);
            var cellsDimensions = FillCellRange(references.First(), references.Last());

            var values = AsCellArray(range.Value2).Flatten(true).Select(v => v ?? string.Empty);

            var items = cellsDimensions.Zip(values,
                (r, v) => new DataHeader(v, r.AbsoluteColumn));

            return items;
        }

        private static object[,] AsCellArray(object value)
        {
            // A single-cell range returns a scalar, not an array, so it is wrapped in a 1x1 array
            // with lower bounds of 1, like Excel's own arrays.
            var array = value as object[,];
            if (array != null)
            {
                return array;
            }
            var single = (object[,])Array.CreateInstance(typeof(object), new[] { 1, 1 }, new[] { 1, 1 });
            single[1, 1] = value;
            return single;
        }

        private IEnumerable<DataItem> GetBodyRange(Range range)
        {
            var items = new List<DataItem>();
            foreach (Range row in range.Rows)
            {
                // MergeCells is DBNull when only part of the row is merged and true when all of it
                // is; both cases take the cell-by-cell path.
                var rowMerged = row.MergeCells is System.DBNull || (bool)row.MergeCells;
                items.AddRange(rowMerged ? ReadRowsFromRangeOrderedByColumns(row) : ReadRowsFromRangeOrderedByRows(row));
            }
            
            return items;
        }

        /// <summary>
        /// Yields coordinates row by row, e.g. A1 to B2 gives (1,1), (2,1), (1,2), (2,2) as
        /// (column,row); an end before the start makes Enumerable.Range throw once enumerated.
        /// </summary>
        public IEnumerable<ExcelCellReference> FillCellRange(ExcelCellReference start, ExcelCellReference end)
        {
            var columns = Enumerable.Range(start.AbsoluteColumn, end.AbsoluteColumn - start.AbsoluteColumn + 1);
            var rows = Enumerable.Range(start.AbsoluteRow, end.AbsoluteRow - start.AbsoluteRow + 1);
            foreach (var row in rows)
            {
                foreach (var col in columns)
                {
                    yield return new ExcelCellReference(col, row);
                }
            }
        }

        private IEnumerable<DataItem> ReadCell(Range cell)
        {
            foreach (Range current in cell.Cells)
            {
                DataItem item = new DataItem(current);
                if (item.IsMerged)
                {
                    var first = (Range)current.MergeArea.Cells[1, 1];
                    // The top-left cell is its own source; any other merged cell reads the
                    // top-left cell and uses its item.
                    item.MergeSource = item.IsSameAddress(first) ? item : ReadCell(first).First();
                }
                yield return item;
            }
        }
    }
}
