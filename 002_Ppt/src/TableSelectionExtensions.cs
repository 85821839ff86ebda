/*
 * Translates between PowerPoint shapes tagged as table designer elements and position-based
 * TableSelection records, in both directions. ToTableSelections takes shape/tag pairs and, for
 * each valid shape, finds the matching element in the Table model by comparing adorner shapes,
 * recording a selection type plus column and row indices. SelectTableSelections takes such records
 * and a Table, finds the element at the same indices again and calls Select on its shape. Since
 * records hold indices rather than shape references, the Table passed back in need not be the
 * instance that produced them. Each method logs through a scoped logger that is disposed when the
 * method returns.
 */
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Analytics;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Common.Model;
using Pridania.Miriro.Ppt.Components.TableDesigner.Model;
using Pridania.Miriro.Ppt.Model;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Table = Pridania.Miriro.Ppt.Components.TableDesigner.Model.Table;

/// <summary>
/// Holds the two extension methods; neither keeps any state between calls.
/// </summary>
static class TableSelectionExtensions
{
    /// <summary>
    /// Walks the entries in order and branches on the tag string to decide which part of the table
    /// model to search, producing at most one selection per entry. Column and row indices come from
    /// the matched model element, so later lookups in SelectTableSelections can find the same
    /// element by index.
    /// </summary>
    internal static TableSelection[] ToTableSelections(this KeyValuePair<Shape, string>[] entries, Table table)
    {
        // The logger is created per call and disposed at the end of the using block, after the
        // array is built.
        using (var _logger = PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger(nameof(TableSelectionExtensions), nameof(ToTableSelections)))
        {
            var selections = new List<TableSelection>();
            // A null entries array is not an error; the method then returns an empty array.
            if(entries != null)
            {
                foreach (var shape in entries)
                {
                    // Shapes that fail IsValid are skipped without logging, so they neither add a
                    // selection nor appear in the log.
                    if (shape.Key.IsValid())
                    {
                        // Tags are compared with string equality against the known element tags;
                        // an entry whose tag matches no branch adds nothing and is not logged.
                        if (shape.Value == PridaniaPptElementTags.GridBounding)
                        {
                            // The table has a single bounding adorner, so both indices are fixed
                            // at 0 and are ignored when the record is selected again.
                            selections.Add(new TableSelection(TableSelection.TableSelectionType.TableAdorner, 0, 0));
                            _logger.Log($"{nameof(ToTableSelections)}; Based on supplied entries - Table bounding shape is selected.", nameof(TableSelectionExtensions), nameof(ToTableSelections));

                        }
                        else if (shape.Value == PridaniaPptElementTags.GridColumn)
                        {
                            // Columns are matched by comparing the tagged shape with each column
                            // adorner's bounding shape; if none matches, nothing is added and the
                            // log line reports False.
                            var column = table.Columns.FirstOrDefault(e => e.Adorner.IsBoundingShapeEqual(shape.Key));
                            if (column != null)
                            {
                                selections.Add(new TableSelection(TableSelection.TableSelectionType.ColumnAdorner, column.Index, 0));
                            }
                            _logger.Log($"{nameof(ToTableSelections)}; Based on supplied entries - Column bounding shape is selected({column != null}).", nameof(TableSelectionExtensions), nameof(ToTableSelections));

                        }
                        else if (shape.Value == PridaniaPptElementTags.GridCell)
                        {
                            // Cells are matched on their bounding shape; the record stores the
                            // cell's column index first and row index second, matching the
                            // constructor order used throughout.
                            var cell = table.Cells().FirstOrDefault(e => e.Adorner.IsBoundingShapeEqual(shape.Key));

                            if (cell != null)
                            {
                                selections.Add(new TableSelection(TableSelection.TableSelectionType.CellAdorner, cell.Column.Index, cell.Row.Index));
                            }
                            _logger.Log($"{nameof(ToTableSelections)}; Based on supplied entries - Cell bounding shape is selected({cell != null}).", nameof(TableSelectionExtensions), nameof(ToTableSelections));

                        }
                        else if (shape.Value == PridaniaPptElementTags.GridCellContentGroup)
                        {
                            // Content groups are matched against the adorner's content group
                            // shape, not its bounding shape, so the same cell can yield distinct
                            // records for its outline and its content.
                            var cell = table.Cells().FirstOrDefault(e => e.Adorner.IsContentShapeGroupEqual(shape.Key));

                            if (cell != null)
                            {
                                selections.Add(new TableSelection(TableSelection.TableSelectionType.CellContentGroup, cell.Column.Index, cell.Row.Index));
                            }
                            _logger.Log($"{nameof(ToTableSelections)}; Based on supplied entries - Cell content group shape is selected({cell != null}).", nameof(TableSelectionExtensions), nameof(ToTableSelections));

                        }
                        else if (shape.Value == PridaniaPptElementTags.GridCellContent1)
                        {
                            // Child position 0 in the content group maps to CellContent1; the next
                            // branch uses position 1 for CellContent2.
                            var cell = table.Cells().FirstOrDefault(e => e.Adorner.IsContentShapeChildEqual(0, shape.Key));

                            if (cell != null)
                            {
                                selections.Add(new TableSelection(TableSelection.TableSelectionType.CellContent1, cell.Column.Index, cell.Row.Index));
                            }
                            _logger.Log($"{nameof(ToTableSelections)}; Based on supplied entries - Cell content shape 1 is selected({cell != null}).", nameof(TableSelectionExtensions), nameof(ToTableSelections));

                        }
                        else if (shape.Value == PridaniaPptElementTags.GridCellContent2)
                        {
                            var cell = table.Cells().FirstOrDefault(e => e.Adorner.IsContentShapeChildEqual(1, shape.Key));

                            if (cell != null)
                            {
                                selections.Add(new TableSelection(TableSelection.TableSelectionType.CellContent2, cell.Column.Index, cell.Row.Index));
                            }
                            _logger.Log($"{nameof(ToTableSelections)}; Based on supplied entries - Cell content shape 2 is selected({cell != null}).", nameof(TableSelectionExtensions), nameof(ToTableSelections));

                        }
                        else if (shape.Value == PridaniaPptElementTags.GridSummary)
                        {
                            selections.Add(new TableSelection(TableSelection.TableSelectionType.SummaryAdorner, 0, 0));// One row, get column index manual
                            _logger.Log($"{nameof(ToTableSelections)}; Based on supplied entries - Summary bounding shape is selected.", nameof(TableSelectionExtensions), nameof(ToTableSelections));

                        }
                        else if (shape.Value == PridaniaPptElementTags.GridSummarySeperator)
                        {
                            // First is used here instead of FirstOrDefault, so the separator
                            // branch relies on the tagged shape being one of the summary separator
                            // shapes.
                            var seperatorShape = table.Summary.Adorner.Seperator.Shapes.First(e => e.IsEqualShape(shape.Key));

                            selections.Add(new TableSelection(TableSelection.TableSelectionType.SummarySeperator, seperatorShape.Column.Index, 0));// One row, get column index manual
                            _logger.Log($"{nameof(ToTableSelections)}; Based on supplied entries - Summary seperator shape is selected.", nameof(TableSelectionExtensions), nameof(ToTableSelections));
                        }
                        else if (shape.Value == PridaniaPptElementTags.GridSeperator)
                        {
                            // Cells without a separator give a null Seperator, and the
                            // null-coalescing false treats them as non-matches instead of
                            // throwing.
                            var cell = table.Cells().FirstOrDefault(e => e.Adorner.Seperator?.IsEqualShape(shape.Key) ?? false);
                            if (cell != null)
                            {
                                selections.Add(new TableSelection(TableSelection.TableSelectionType.CellSeperator, cell.Column.Index, cell.Row.Index));

                            }
                            _logger.Log($"{nameof(ToTableSelections)}; Based on supplied entries - Cell seperator shape is selected({cell != null}).", nameof(TableSelectionExtensions), nameof(ToTableSelections));

                        }
                        else if (shape.Value == PridaniaPptElementTags.GridSummaryBoundingCell)
                        {
                            // Summary cells live in their own collection, separate from
                            // table.Cells(), so they are searched only here.
                            var sumCell = table.Summary.Cells.FirstOrDefault(e => e.Adorner.IsBoundingShapeEqual(shape.Key));
                            if (sumCell != null)
                            {
                                selections.Add(new TableSelection(TableSelection.TableSelectionType.SummaryCellAdorner, sumCell.Column.Index, 0)); // One row, get column index manual
                               
                            }
                            _logger.Log($"{nameof(ToTableSelections)}; Based on supplied entries - Summary bounding cell is selected({sumCell != null}).", nameof(TableSelectionExtensions), nameof(ToTableSelections));

                        }
                        else if (shape.Value == PridaniaPptElementTags.GridFinalSeperator)
                        {
                            // Final separators are searched in table.Final, and as with summary
                            // separators First is used, so a match is expected.
                            var seperatorShape = table.Final.Shapes.First(e => e.IsEqualShape(shape.Key));

                            selections.Add(new TableSelection(TableSelection.TableSelectionType.FinalSeperator, seperatorShape.Column.Index, 0));// One row, get column index manual
                            _logger.Log($"{nameof(ToTableSelections)}; Based on supplied entries - Final seperator shape is selected.", nameof(TableSelectionExtensions), nameof(ToTableSelections));

                        }

                    }
                }
            }

            // The array keeps the input order, and duplicate entries for the same shape produce
            // duplicate records.
            return selections.ToArray();
        }
    }
    /// <summary>
    /// Replays records against a table by re-finding each element from its stored type and indices
    /// and calling Select on its shape. Returns true when at least one record reached a Select
    /// call; records whose element cannot be found are passed over.
    /// </summary>
    internal static bool SelectTableSelections(this TableSelection[] selections, Table table)
    {
        using (var _logger = PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger(nameof(TableSelectionExtensions), nameof(SelectTableSelections)))
        {
            // Starts false and is only ever set to true, so a single successful case is enough for
            // the method to return true.
            var result = false;
            foreach (var shapes in selections)
            {
                switch (shapes.Type)
                {

                    case TableSelection.TableSelectionType.TableAdorner:
                        // This is the only case that allows a null table; the other cases
                        // dereference table directly.
                        if (table?.Adorner?.BoundingShape != null)
                        {
                            table.Adorner.BoundingShape.Select();
                            result = true;
                        }
                        break;


                    case TableSelection.TableSelectionType.ColumnAdorner:
                        // Columns are looked up by their Index value, not their position in the
                        // Columns collection.
                        if (table.Columns.FirstOrDefault(e => e.Index == shapes.ColumnIndex)?.Adorner?.BoundingShape != null)
                        {
                            table.Columns.FirstOrDefault(e => e.Index == shapes.ColumnIndex)?.Adorner?.BoundingShape?.Select();
                            result = true;
                        }
                        break;
                    case TableSelection.TableSelectionType.CellAdorner:
                        // Cells are found in two steps, row by RowIndex and then the cell within
                        // that row by ColumnIndex; for example a record with column 3 and row 2
                        // picks the row with Index 2, then its cell with Index 3.
                        if (table.Rows.FirstOrDefault(e => e.Index == shapes.RowIndex)?.Cells.FirstOrDefault(e => e.Index == shapes.ColumnIndex) != null)
                        {
                            table.Rows.FirstOrDefault(e => e.Index == shapes.RowIndex)?.Cells.FirstOrDefault(e => e.Index == shapes.ColumnIndex)?.Adorner?.BoundingShape?.Select();
                            result = true;
                        }
                        break;
                    case TableSelection.TableSelectionType.CellSeperator:
                        // Uses the same row-then-cell lookup as CellAdorner, then selects the
                        // cell's separator shape.
                        if (table.Rows.FirstOrDefault(e => e.Index == shapes.RowIndex)?.Cells.FirstOrDefault(e => e.Index == shapes.ColumnIndex) != null)
                        {
                            table.Rows.FirstOrDefault(e => e.Index == shapes.RowIndex)?.Cells.FirstOrDefault(e => e.Index == shapes.ColumnIndex)?.Adorner?.Seperator?.Shape?.Select();
                            result = true;
                        }
                        break;
                    case TableSelection.TableSelectionType.CellContentGroup:
                        // Same lookup again, selecting the content group shape that
                        // ToTableSelections matched for this type.
                        if (table.Rows.FirstOrDefault(e => e.Index == shapes.RowIndex)?.Cells.FirstOrDefault(e => e.Index == shapes.ColumnIndex) != null)
                        {
                            table.Rows.FirstOrDefault(e => e.Index == shapes.RowIndex)?.Cells.FirstOrDefault(e => e.Index == shapes.ColumnIndex)?.Adorner?.ContentShapeGroup?.Select();
                            result = true;
                        }
                        break;
                    case TableSelection.TableSelectionType.CellContent1:
                        {
                            // Looks up the cell the same way and passes child position 0 to
                            // CloneContenShapeChild, mirroring the CellContent1 branch of
                            // ToTableSelections.
                            var shape = table.Rows.FirstOrDefault(e => e.Index == shapes.RowIndex)?.Cells.FirstOrDefault(e => e.Index == shapes.ColumnIndex)?.Adorner?.CloneContenShapeChild(0);
                            if(shape == null)
                            {
                                // Inside the switch, continue moves on to the next record in the
                                // foreach, skipping the Select call and leaving result unchanged.
                                continue;
                            }
                            shape?.Select();
                            result = true;
                            break;
                        }
                    case TableSelection.TableSelectionType.CellContent2:
                        {
                            // Same as CellContent1 but with child position 1, the position
                            // ToTableSelections used for CellContent2.
                            var shape = table.Rows.FirstOrDefault(e => e.Index == shapes.RowIndex)?.Cells.FirstOrDefault(e => e.Index == shapes.ColumnIndex)?.Adorner?.CloneContenShapeChild(1);
                            if(shape == null)
                            {
                                continue;
                            }
                            shape?.Select();
                            result = true;
                            break;
                        }
                    case TableSelection.TableSelectionType.SummaryAdorner:
                        {
                            // The summary has one bounding adorner, so the stored indices play no
                            // part here.
                            if (table.Summary.Adorner.BoundingShape != null)
                            {
                                table.Summary.Adorner.BoundingShape?.Select();
                                result = true;
                            }
                        }
                        break;
                    case TableSelection.TableSelectionType.SummarySeperator:
                        {
                            if (table.Summary.Adorner.Seperator.Shapes != null)
                            {
                                // The stored column index is used directly as a position in the
                                // Shapes list here, not searched for as in ToTableSelections.
                                table.Summary.Adorner.Seperator.Shapes[shapes.ColumnIndex].UnderlyingShape.Select();
                                result = true;
                            }
                        }
                        break;
                    case TableSelection.TableSelectionType.FinalSeperator:
                        {
                            if (table.Final?.Shapes != null)
                            {
                                // Final separators are likewise read by list position using the
                                // stored column index.
                                table.Final.Shapes[shapes.ColumnIndex].UnderlyingShape.Select();
                                result = true;
                            }
                        }
                        break;
                    case TableSelection.TableSelectionType.SummaryCellAdorner:
                        {
                            // Summary cells are matched on their column's Index, since the summary
                            // has one row and the stored row index is always 0.
                            if (table.Summary.Cells.FirstOrDefault(e => e.Column.Index == shapes.ColumnIndex) != null)
                            {
                                table.Summary.Cells.FirstOrDefault(e => e.Column.Index == shapes.ColumnIndex)?.Adorner?.BoundingShape?.Select();
                                result = true;
                            }
                        }
                        break;
                }
                
            }
            // False means no record led to a Select call, including the case of an empty
            // selections array.
            return result;
        }
    }
}
