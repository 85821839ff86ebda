using System.Linq;
using Pridania.Miriro.Ppt.Components.TableDesigner.Service;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model
{
    /// <summary>
    /// Lays the summary row out under the table's rows: its bounding shape over the table's width, a cell under each column that has a summary, and their seperators.
    /// </summary>
    internal static class SummaryLayout
    {
        /// <param name="keepCells">True to only write the summary texts of the cells already drawn.</param>
        internal static void RebuildSummary(Table table, TablePaintMode paintMode, bool keepCells)
        {
            var summary = table.Summary;
            if (keepCells)
            {
                foreach (var cell in summary.Cells.AllItems())
                {
                    cell.Adorner.BoundingShape.TextFrame.TextRange.Text = cell.Column.GetSumaryText(paintMode);
                }
                return;
            }

            summary.Clear();
            var columns = table.Columns.AllItems();
            var summaryColumns = columns.Where(c => c.SummaryAvailable).ToArray();
            if (summaryColumns.Length == 0)
            {
                return;
            }

            var top = table.Cells().AllItems().Select(c => c.Adorner.BoundingShape.Coordinates.Bottom())
                .Concat(columns.Select(c => c.Adorner.Top + c.Adorner.Height)).Max() + table.RowsMargin;
            var height = summaryColumns.Max(c => c.DefaultHeight);
            var left = columns.First().Adorner.Left;
            var last = columns.Last().Adorner;
            summary.Adorner.Create(left, top, last.Left + last.Width - left, height);

            foreach (var column in summaryColumns)
            {
                var cell = new SummaryCell(summary, column);
                cell.Adorner = new SummaryCellAdorner(cell, column.Adorner.Left, top, column.Adorner.Width, height);
                cell.Adorner.BoundingShape.TextFrame.TextRange.Text = column.GetSumaryText(paintMode);
                summary.Cells.Add(cell);
            }

            foreach (var column in columns.Where(c => c.Configuration.ShowSeperator))
            {
                summary.Adorner.Seperator.Add(column, top + height + table.RowsMargin / 2);
            }
        }
    }
}
