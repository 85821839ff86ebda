/*
 * Mirrors a PowerPoint table into a property-bag model and back. FromSource reads six formatting
 * flags: horizontal and vertical banding and the first and last row and column. It then builds one
 * TableColumn per source column, one TableRow per source row and one TableCell per cell, storing
 * the cells column by column. ToTarget writes back each flag that was captured. It pushes cells,
 * columns and rows onto the target only when the target grid has exactly the stored column and row
 * counts, and it walks the cells in the same column-major order. Comparison against a live table
 * checks only the grid size.
 */
namespace Pridania.Miriro.Common.Model.Ppt
{
    using System;
    using System.Collections.Generic;
    using Pridania.Miriro.Common.Base;
    using Microsoft.Office.Interop.PowerPoint;
    using Pridania.Miriro.Common.Extensions;
    using Pridania.Miriro.Common.Model.Base;
    using PowerPoint = Microsoft.Office.Interop.PowerPoint;

    public class Table : SyncProperties<PowerPoint.Table>, IExtendedEquatable<Table, PowerPoint.Table>, IEquatable<Table>
    {
        #region Propertyname constants

        /// <summary>
        /// Keys under which each value sits in the base property bag. HasValue, Value and SetValue
        /// all find entries by these names, so the same constant must be used when a value is
        /// written and when it is read.
        /// </summary>
        public const string ColumnsName = "Columns";
        public const string RowsName = "Rows";
        public const string CellsName = "Cells";
        public const string HorizBandingName = "HorizBanding";
        public const string VertBandingName = "VertBanding";
        public const string FirstRowName = "FirstRow";
        public const string LastRowName = "LastRow";
        public const string FirstColName = "FirstCol";
        public const string LastColName = "LastCol";

        #endregion

        #region Constructor

        public Table()
            : base()
        {
            // The three lists are created here so that Columns, Rows and Cells are non-null right
            // after construction, and FromSource can add to them directly.
            SetValue(new List<TableCell>(), CellsName);
            SetValue(new List<TableColumn>(), ColumnsName);
            SetValue(new List<TableRow>(), RowsName);
        }

        public Table(ModelProperties parent, string instancePropertyName)
            : base(parent, instancePropertyName)
        {
            // Same list setup as the parameterless constructor; parent and instancePropertyName
            // are passed to the base.
            SetValue(new List<TableCell>(), CellsName);
            SetValue(new List<TableColumn>(), ColumnsName);
            SetValue(new List<TableRow>(), RowsName);
        }

        #endregion

        #region GetValue/SetValue-Properties

        public List<TableColumn> Columns
        {
            get { return Value<List<TableColumn>>(ColumnsName); }
        }
        public List<TableRow> Rows
        {
            get { return Value<List<TableRow>>(RowsName); }
        }
        public List<TableCell> Cells
        {
            get { return Value<List<TableCell>>(CellsName); }
        }
        public bool? HorizBanding
        {
            get
            {
                // Stays null when the flag was never stored, for example before FromSource has
                // run, so callers can tell an unknown setting from false. The other five flag
                // getters follow the same pattern.
                bool? val = null;
                if (HasValue(HorizBandingName))
                {
                    val = Value<bool>(HorizBandingName);
                }
                return val;
            }
        }

        public bool? VertBanding
        {
            get
            {
                bool? val = null;
                if (HasValue(VertBandingName))
                {
                    val = Value<bool>(VertBandingName);
                }
                return val;
            }
        }

        public bool? FirstRow
        {
            get
            {
                bool? val = null;
                if (HasValue(FirstRowName))
                {
                    val = Value<bool>(FirstRowName);
                }
                return val;
            }
        }

        public bool? LastRow
        {
            get
            {
                bool? val = null;
                if (HasValue(LastRowName))
                {
                    val = Value<bool>(LastRowName);
                }
                return val;
            }
        }

        public bool? FirstCol
        {
            get
            {
                bool? val = null;
                if (HasValue(FirstColName))
                {
                    val = Value<bool>(FirstColName);
                }
                return val;
            }
        }

        public bool? LastCol
        {
            get
            {
                bool? val = null;
                if (HasValue(LastColName))
                {
                    val = Value<bool>(LastColName);
                }
                return val;
            }
        }
        #endregion

        #region Do-Methods

        public override void FromSource(PowerPoint.Table source, List<Exception> errorLog, string type, FromSourceCustom customPassed = null)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            // When FromSourceCustomPassed returns false, the whole read is skipped and any earlier
            // values stay in place.
            if (FromSourceCustomPassed(customPassed, string.Empty, source))
            {
                // Existing children are disposed and removed first, so a repeated read replaces
                // them rather than appending. Without this, a second read of a 2x3 table would
                // hold 12 cells instead of 6.
                Columns?.DisposeClear();
                Rows?.DisposeClear();
                Cells?.DisposeClear();
                SetValue(source.HorizBanding, HorizBandingName);
                SetValue(source.VertBanding, VertBandingName);
                SetValue(source.FirstRow, FirstRowName);
                SetValue(source.LastRow, LastRowName);
                SetValue(source.FirstCol, FirstColName);
                SetValue(source.LastCol, LastColName);

                // Each child model reads its own part through DoFromSource with the same errorLog,
                // type and customPassed, so the caller's settings reach every column, row and
                // cell.
                foreach (Microsoft.Office.Interop.PowerPoint.Column column in source.Columns)
                {
                    TableColumn tableColumn = new TableColumn();
                    tableColumn.DoFromSource(column, errorLog, type, customPassed);
                    Columns.Add(tableColumn);
                }

                foreach (Microsoft.Office.Interop.PowerPoint.Row row in source.Rows)
                {
                    TableRow tableRow = new TableRow();
                    tableRow.DoFromSource(row, errorLog, type, customPassed);
                    Rows.Add(tableRow);
                }

                int iColumnCount = source.Columns.Count;
                int iRowCount = source.Rows.Count;

                // Cells are stored column-major: the outer loop runs over columns, the inner loop
                // over rows, and Cell takes the row first, with 1-based indexes. For 2 columns and
                // 3 rows, the cell at row r, column c lands at index (c-1)*3+(r-1); row 2, column
                // 2 is index 4. ToTarget depends on this order.
                for (int i = 1; i <= iColumnCount; i++)
                {
                    for (int j = 1; j <= iRowCount; j++)
                    {
                        Cell cell = source.Cell(j, i);
                        TableCell tableCell = new TableCell();
                        tableCell.DoFromSource(cell, errorLog, type, customPassed);
                        Cells.Add(tableCell);
                    }
                }
            }
        }

        public override void ToTarget(PowerPoint.Table target, List<Exception> errorLog, string type, ToTargetCustom customPassed = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }
            if (ToTargetCustomPassed(customPassed, string.Empty, target))
            {
                // Each flag is written only if it was stored, so a model that never read a flag
                // leaves the target's setting untouched.
                if (HasValue(HorizBandingName))
                {
                    target.HorizBanding = Value<bool>(HorizBandingName);
                }

                if (HasValue(VertBandingName))
                {
                    target.VertBanding = Value<bool>(VertBandingName);
                }

                if (HasValue(FirstRowName))
                {
                    target.FirstRow = Value<bool>(FirstRowName);
                }

                if (HasValue(LastRowName))
                {
                    target.LastRow = Value<bool>(LastRowName);
                }

                if (HasValue(FirstColName))
                {
                    target.FirstCol = Value<bool>(FirstColName);
                }

                if (HasValue(LastColName))
                {
                    target.LastCol = Value<bool>(LastColName);
                }

                // The counts are read from the target itself, not from the stored model, because
                // the target table may have a different shape.
                int targetColumns = target.Columns.Count;
                int targetRows = target.Rows.Count;
                // Cells, columns and rows are applied only when the target grid has the same shape
                // as the stored one. For any other size this part is skipped with no entry in
                // errorLog, even though the flags above have already been written.
                if (targetColumns == Columns.Count && targetRows == Rows.Count)
                {
                    // cellIndex walks Cells in the same column-major order that FromSource used,
                    // so the cell read from row j, column i is written back to row j, column i.
                    int cellIndex = 0;
                    for (int i = 1; i <= targetColumns; i++)
                    {
                        for (int j = 1; j <= targetRows; j++)
                        {
                            TableCell tableCell = Cells[cellIndex];
                            Cell cell = target.Cell(j, i);
                            tableCell.DoToTarget(cell, errorLog, type, customPassed);
                            cellIndex++;
                        }
                    }

                    for (int i = 0; i < Columns.Count; i++)
                    {
                        // The model lists are 0-based and the interop collections 1-based, hence i
                        // + 1.
                        Columns[i].DoToTarget(target.Columns[i + 1], errorLog, type, customPassed);
                    }

                    for (int i = 0; i < Rows.Count; i++)
                    {
                        Rows[i].DoToTarget(target.Rows[i + 1], errorLog, type, customPassed);
                    }
                }
            }
        }

        #endregion

        #region Equality members

        public bool Equals(Table other)
        {
            // Compares the stored property values of both models through the base
            // IsEqualModelProperties.
            return IsEqualModelProperties(other);
        }

        public override SameResult HasSamePropertyValues(PowerPoint.Table other, List<Exception> errorLog, string type, IsEqualCustomMethod isEqualMethod = null)
        {
            // Only the grid shape is compared here; flags, widths, heights and cell content are
            // not looked at. Two tables of the same size are therefore Equal. A difference in
            // either count gives MajorNotEqual, and MinorNotEqual is never returned.
            SameResult result = SameResult.Equal;

            int otherColCount = other.Columns.Count;
            int otherRowCount = other.Rows.Count;

            if (otherColCount != Columns.Count || otherRowCount != Rows.Count)
            {
                result = SameResult.MajorNotEqual;
            }

            return result;
        }
        #endregion
    }
}
