/*
 * Lays out table rows as PowerPoint shapes one data row at a time, stopping once a row would pass
 * the bottom of the table's bounding shape. PaintTable decides whether to build rows or clear
 * them. GenerateRowsByVisualHeight adds each row, autosizes its cells and projects its bottom with
 * room for summary and final areas. It then keeps the row, shrinks its fonts, or removes it and
 * re-lays out the previous row. ResizeRowCells places cells using GetTop and GetHeight, which
 * treat grouped columns with equal neighbouring values specially.
 */
using Pridania.Miriro.Common.Contribution.Models;
using Pridania.Miriro.Common.Data;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Ppt.Components.TableDesigner.Model;
using Pridania.Miriro.Ppt.Components.TableDesigner.Model.ColumnsInternal;
using Pridania.Miriro.Ppt.Components.TableDesigner.Service;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Analytics;
using Pridania.Miriro.Ppt.Model;
using System;
using System.Linq;
using static Pridania.Miriro.Ppt.Components.TableDesigner.Model.ColumnsInternal.GroupingMode;
using TextFrame2 = Microsoft.Office.Interop.PowerPoint.TextFrame2;

internal static class TablePainter
{
    /// <summary>
    /// Rows are generated only when none exist yet, so a call on a table that already has rows
    /// returns true without repainting. The result is false only when the first row could not be
    /// shrunk to fit.
    /// </summary>
    internal static bool PaintTable(this Table e, TablePaintMode paintMode)
    {
        var result = true;
        // A missing DataProvider or Rows() makes the ?. chain null, and null > 0 is false, so that
        // case also falls to the clearing branch.
        if (e.Columns.AllItems().Count > 0 && e.DataProvider?.Rows()?.Count() > 0)
        {
            if (e.Rows.Count == 0)
                result = GenerateRowsByVisualHeight(e, paintMode);
        }
        else
        {
            e.Rows.DisposeClear();
            e.Summary.Clear();
        }

        return result;
    }

    /// <summary>
    /// Adds rows from StartRowDataSourceIndex onward. Returns false when row Index 0 overflows and
    /// no font reduction fits it. A later overflowing row is removed, ends the loop, and still
    /// returns true.
    /// </summary>
    private static bool GenerateRowsByVisualHeight(this Table e, TablePaintMode paintMode)
    {
        using (var logger = PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger())
        {
            try
            {
                // The pickup shapes created here are destroyed in the finally block, so they are
                // removed even if a row throws.
                e.CreatePickupShapesToGetRealImageSize();
                e.Columns.AllItems().ForEach(c => c.CreatePickupShapes());

                var result = true;
                if (e.DataProvider?.Rows()?.Count() > 0)
                {
                    // bottomA is the fixed lower limit that every row's projected bottom is
                    // compared against.
                    var bottomA = e.Adorner.BoundingShape.Bottom();
                    var hasSummary = e.SummaryShouldVisible();
                    for (int i = e.StartRowDataSourceIndex; i < e.DataProvider.Rows().Count(); i++)
                    {
                        using (var loggerI = PridaniaFactory.GetInstance<PridaniaPptServiceHost>()
                            .LoggerWithComment($"row={i}"))
                        {
                            var dataImages = e.DataProvider.Rows()[i];
                            var row = e.Rows.AddNew(i);

                            // Autosizes owned caption shapes to their text first, so the bottoms
                            // measured below reflect real content.
                            MaxCellFontSize(row);

                            // Example with summary shown, final required and summary visible:
                            // lowest cell bottom 400, tallest summary DefaultHeight 30 and
                            // RowsMargin 10 give bottomB = 400 + 30 + 10 + 5 = 445.
                            float bottomB = row.Cells.MaxBoundingShapeBottomCell().Adorner.BoundingShape.Coordinates.Bottom();
                            if (hasSummary)
                            {
                                var max = e.Columns
                                    .Where(x => x.SummaryAvailable)
                                    .Max(x => x.DefaultHeight);
                                bottomB += max;
                            }

                            if (e.Final.Required)
                            {
                                if (e.Summary.Visible)
                                    bottomB += e.RowsMargin;

                                bottomB += e.RowsMargin / 2;
                            }

                            // Only the first row gets a font-shrinking attempt. A later row that
                            // overflows is simply removed.
                            if (row.Index == 0 && bottomB > bottomA)
                            {
                                loggerI.Log("first row area out of shape size");
                                var sizeReduced = FitCellFontSize(row, bottomA);
                                if (!sizeReduced)
                                {
                                    loggerI.Log("Destroy row");
                                    DestroyRowProcess(e, row);
                                    result = false;
                                    // The break stops all further rows once the first row cannot
                                    // fit.
                                    break;
                                }

                                loggerI.Log("Fitted");
                                // A fitted first row is laid out with adjustFontSize true, so
                                // every cell's bottom counts toward heights. The normal pass below
                                // then runs on it again.
                                ResizeRowCells(row, true);
                            }
                            else if (bottomB > bottomA)
                            {
                                loggerI.Log("row area out of shape size, destory and finish render");
                                DestroyRowProcess(e, row);
                                break; //finish render shapes
                            }

                            ResizeRowCells(row);
                            CenterContent(row);
                        }
                    }

                    // The summary is rebuilt when it should be visible and either the render
                    // reaches the end of the data source or this is a preview.
                    if ((e.SummaryShouldVisible() && e.ShowsEndOfDataSource && paintMode == TablePaintMode.Render)
                     || (e.SummaryShouldVisible() && paintMode == TablePaintMode.PreviewRender)
                        )
                        SummaryLayout.RebuildSummary(e, paintMode, false);

                    if (e.Final.Required)
                        TableShapeExtensions.CreateFinalShapes(e);
                }

                return result;
            }
            finally
            {
                // Tears down the pickup shapes in the reverse order they were created in.
                e.Columns.AllItems().ForEach(c => c.DestroyPickupShapes());
                e.DestroyPickupShapesToGetRealImageSize();
            }
        }
    }

    /// <summary>
    /// Only cells whose bottom lies below tableBottom are shrunk, one point at a time down to 5,
    /// with wrap and shape-to-fit-text reapplied so the shape follows the text. A 12-point cell
    /// tries 11 through 5. A cell already at 5 or less skips the loop and counts as unfitted. The
    /// first unfitted cell returns false, while earlier cells keep their reduced sizes.
    /// </summary>
    private static bool FitCellFontSize(Row row, float tableBottom)
    {
        using (var logger = PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger())
        {
            var result = true;

            var cells = row.Cells
                .Where(c => c.Adorner.BoundingShape.Coordinates.Bottom() > tableBottom);

            foreach (var cell in cells)
            {
                var fitted = false;
                var textFrame = cell.Adorner.BoundingShape.Property<TextFrame2>("TextFrame2");
                var fontSize = textFrame.TextRange.Font.Size;
                for (var size = fontSize - 1; size >= 5; size--)
                {
                    textFrame.TextRange.Font.Size = size;
                    textFrame.WordWrap = Microsoft.Office.Core.MsoTriState.msoTrue;
                    textFrame.AutoSize = Microsoft.Office.Core.MsoAutoSize.msoAutoSizeShapeToFitText;
                    if (cell.Adorner.BoundingShape.Coordinates.Bottom() <= tableBottom)
                    {
                        fitted = true;
                        break;
                    }
                }

                if (!fitted)
                {
                    result = false;
                    break;
                }
            }

            return result;
        }
    }

    /// <summary>
    /// The previous row is captured before the row is disposed. It becomes the last row, so its
    /// text frames are reset and it is re-laid out with adjustFontSize true.
    /// </summary>
    private static void DestroyRowProcess(Table e, Row row)
    {
        using (PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger())
        {
            Row previousRow = null;
            if (row.Index > 0)
                previousRow = e.Rows.PreviousRow(row);

            e.Rows.DisposeRemove(row);

            if (previousRow != null)
            {
                ResetCellTxtSize(previousRow);
                ResizeRowCells(previousRow, true);
                CenterContent(previousRow);
            }
        }
    }

    /// <summary>
    /// Autosizes to fit text only those cells whose adorner supports a caption in the cell bounding
    /// and owns its bounding shape.
    /// </summary>
    private static void MaxCellFontSize(this Row e)
    {
        using (var logger = PridaniaFactory.GetInstance<PridaniaPptServiceHost>()
            .LoggerWithComment($"Cells.Count => {e.Cells.Count}", "CellFontSize"))
        {
            foreach (var cell in e.Cells.AllItems())
            {
                if (cell.Adorner.SupportsCaptionInCellBounding
                    && cell.Adorner.IsBoundingShapeOwner)
                    cell.Adorner.BoundingShape.SetTextFrameAutoSizeToFitText();
            }
        }
    }

    /// <summary>
    /// Resets the text frame of every cell, without the ownership check used elsewhere.
    /// </summary>
    private static void ResetCellTxtSize(this Row e)
    {
        foreach (var cell in e.Cells.AllItems())
        {
            cell.Adorner.BoundingShape.ResetTextFrame();
        }
    }

    private static void CenterContent(this Row e)
    {
        using (PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger())
        {
            foreach (var cell in e.Cells.AllItems())
            {
                cell.Adorner.BoundingShape.CenterTextFrame();
            }
        }
    }

    /// <summary>
    /// The first pass autosizes owned caption shapes so their bottoms measure content. The second
    /// pass turns autosize off so SetCoordinates keeps the given size. Cells are placed in order,
    /// so GetHeight for a later cell reads the already updated bounds of earlier cells.
    /// </summary>
    private static void ResizeRowCells(this Row e, bool adjustFontSize = false)
    {
        using (var logger = PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger())
        {
            var cells = e.Cells;

            foreach (var cell in cells.AllItems())
            {
                if (cell.Adorner.SupportsCaptionInCellBounding
                    && cell.Adorner.IsBoundingShapeOwner)
                {
                    logger.Log($"cell[{cell.Index}].Adorner.BoundingShape.SetTextFrameAutoSizeToFitText");
                    cell.Adorner.BoundingShape.SetTextFrameAutoSizeToFitText();
                }
            }

            foreach (var cell in cells.AllItems())
            {
                cell.Adorner.BoundingShape.SetTextFrameAutoSizeToNone();

                var left = cell.Column.Adorner.Left;
                var width = cell.Column.Adorner.Width;
                var top = 0f;

                top = cell.GetTop();

                var height = cell.GetHeight(adjustFontSize);
                logger.Log($"cell.{cell.Index}  [{left}, {top}, {width}, {height}]");
                cell.Adorner.SetCoordinates(left, top, width, height);

                // Content shapes and separators are adjusted only after the cell's new coordinates
                // are set, and only for cells with content.
                if (cell.Adorner.HasContent)
                {
                    logger.Log($"cell[{cell.Index}].Adorner.AdjustContentShapes & .AdjustSeperator");
                    cell.Adorner.AdjustContentShapes();
                    cell.Adorner.AdjustSeperator();
                }
            }
        }
    }

    /// <summary>
    /// A grouped cell repeating the previous value keeps its current top. A first visual row starts
    /// below the lowest column bounding shape plus RowsMargin; for example, bottom 120 and margin 8
    /// give 128. Any other cell starts below the previous row.
    /// </summary>
    private static float GetTop(this Cell e)
    {
        using (var logger = PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger())
        {
            var result = 0f;
            // The non-short-circuit & evaluates both checks, which gives the same truth value as
            // &&.
            if (e.Adorner.IsGroupedColumnAndPreviousValueIsEqual() & e.Adorner.IsNotFirstVisualRow())
            {
                result = e.Adorner.BoundingShape.Top;
                logger.Log($"cell[{e.Index}].Top => value property {result}");
            }
            else if (e.Adorner.IsFirstVisualRow())
            {
                result = e.Table.Columns.AllItems().Max(x => x.Adorner.BoundingShape.Bottom()) + e.Table.RowsMargin;
                logger.Log($"cell[{e.Index}].Top => first visual row => {result}");
            }
            else
            {
                // Only non-grouped cells of the previous row are measured. If there are none, the
                // cell keeps its current top.
                var previousRow = e.Table.Rows.PreviousRow(e.Row);
                Func<Cell, bool> predicate = v => v.Column.GroupingMode == NoGrouping;
                var cellInPreviousRow = previousRow.Cells.MaxBoundingShapeBottomCell(predicate);
                if (cellInPreviousRow != null)
                {
                    result = cellInPreviousRow.Adorner.BoundingShape.Coordinates.Bottom() + e.Table.RowsMargin;
                    logger.Log($"cell[{e.Index}].Top => relative row prev cell bottom => {result}");
                }
                else
                {
                    result = e.Adorner.BoundingShape.Top;
                    logger.Log($"cell[{e.Index}].Top => value property {result}");
                }
            }

            return result;
        }
    }

    /// <summary>
    /// Height runs from this cell's top to the lowest bottom of the qualifying cells, and is never
    /// less than the current shape height. For example, qualifying bottoms 200 and 230, top 150 and
    /// height 60 give 80.
    /// </summary>
    private static float GetHeight(this Cell e, bool adjustFontSize)
    {
        using (var logger = PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger())
        {
            var result = 0f;
            logger.Log($"   cell[{e.Row.Index}].[{e.Column.Index}]");
            // Every cell qualifies when adjustFontSize is true. Otherwise a cell qualifies unless
            // it is grouped with an equal next value. A cell that is grouped with an equal next
            // value, but not equal to its previous value, still qualifies if another grouped
            // column's cell in this row has a different next value and an equal previous value.
            // Where is deferred, so this lambda and its logging run for both Count and Max.
            var bottomCell = e.Row.Cells.Where(c =>
                {
                    if (adjustFontSize)
                        return true;

                    var result1 = !c.Adorner.IsGroupedColumnAndNextValueIsEqual();
                    logger.Log($"       cell[{c.Row.Index}].[{c.Column.Index}]  {result1}");
                    if (!result1 && !c.Adorner.PreviousValueIsEqual())
                    {
                        var groupedColumns = e.Table.Columns
                            .Where(x => x.GroupingMode != NoGrouping && x != c.Column);
                        foreach (var column in groupedColumns)
                        {
                            // The other column's cell is looked up by this cell's row index.
                            var groupedCell = column.Cells()[e.Row.Index];
                            result1 = !groupedCell.Adorner.NextValueIsEqual() && groupedCell.Adorner.PreviousValueIsEqual();
                            if (result1)
                                break;
                        }

                        logger.Log($"       cell[{c.Row.Index}].[{c.Column.Index}]  grouped => {result1}");
                    }

                    return result1;
                });

            // When no cell qualifies, the cell's own bottom is used, so the height stays at least
            // its current size.
            result = e.Adorner.BoundingShape.Coordinates.Bottom();
            if (bottomCell.Count() > 0)
                result = bottomCell.Max(c => c.Adorner.BoundingShape.Coordinates.Bottom());

            // Both branches subtract the cell's top; they differ only in the logged text.
            if (e.Adorner.IsGroupedColumnAndPreviousValueIsEqual() && e.Adorner.IsNotFirstVisualRow())
            {
                result = result - e.Adorner.BoundingShape.Top;
                logger.Log($"cell[{e.Index}].Height => value property {result}");
            }
            else
            {
                result = result - e.Adorner.BoundingShape.Top;
                logger.Log($"cell[{e.Index}].Height => last row or bottom value {result}");
            }

            var t = result;
            // The current shape height acts as a minimum height.
            result = Math.Max(result, e.Adorner.BoundingShape.Height);
            if (t != result)
                logger.Log($"cell[{e.Index}].Height => set to minHeight {result}");

            return result;
        }
    }
}
