/*
 * Repaints one designer table. If the bounding shape's width differs from the adorner's width, it
 * first redistributes the column widths. It then clears the rows, summary and final separator,
 * takes the table's width from its columns and lets the model draw the shapes. Afterwards it
 * refreshes cell and table coordinates, saves layout tags in legacy mode and raises Painted.
 */
using System;
using System.Linq;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Ppt.Components.TableDesigner.Model;
using Pridania.Miriro.Ppt.Components.TableDesigner.Service;

/// <summary>
/// Paints a designer table on its slide: lays the columns out in the table's bounding shape and draws the rows, summary and final seperator anew.
/// </summary>
internal static class TablePainting
{
    internal static void PaintTable(Table table, TablePaintMode paintMode, TableValidationReason reason)
    {
        // This overload's callers have no use for the fit result, so a local variable absorbs it.
        bool releaseSlideId = true;
        PaintTable(table, paintMode, reason, ref releaseSlideId);
    }

    /// <param name="releaseSlideId">False when not even the first row fits the table's height.</param>
    internal static void PaintTable(Table table, TablePaintMode paintMode, TableValidationReason reason, ref bool releaseSlideId)
    {
        // Differences of 0.01 or less count as no resize. For example, a bounding width of 400
        // against an adorner width of 380 passes a delta of 20 to CalculateResizedColumns.
        var resized = Math.Abs(table.Adorner.BoundingShape.Width - table.Adorner.Width) > 0.01f;
        if ((reason == TableValidationReason.InvalidTableAdornerCoordinates || resized) && table.Columns.Count > 0)
        {
            var widths = table.CalculateResizedColumns(table.Adorner.BoundingShape.Width - table.Adorner.Width).Select(r => r.Width).ToArray();
            var columns = table.Columns.AllItems();
            // The widths array is indexed in step with the columns, so CalculateResizedColumns
            // must yield one entry per column, in the same order.
            for (int i = 0; i < columns.Count; i++)
            {
                columns[i].Adorner.SetWidth(widths[i]);
            }
        }
        table.Adorner.UpdateCoordinates();

        table.Final.Clear();
        table.Summary.Clear();
        table.Rows.DisposeClear();

        if (table.Columns.Count > 0)
        {
            // Columns get equal heights and fresh coordinates before the last column's right edge
            // is read.
            table.NormalizeColumnHeights();
            table.Columns.UpdateAdornerCoordinates();
            var last = table.Columns.AllItems().Last().Adorner;
            // The new width is the last column's right edge minus the table's left. For example,
            // left 50 and a last column at 300 with width 100 give 350.
            table.Adorner.SetCoordinates(table.Adorner.Left, table.Adorner.Top, last.Left + last.Width - table.Adorner.Left, table.Adorner.Height);
        }

        // False means not even the first row fit, and it reaches the caller through the ref
        // parameter.
        releaseSlideId = table.PaintTable(paintMode);

        table.Cells().UpdateAdornerCoordinates();
        table.Adorner.UpdateCoordinates();
        if (PridaniaFactory.GetInstance<TableService>().LegacyRenderingMode)
        {
            table.SaveLayoutTags();
        }
        table.RaisePainted();
    }
}
