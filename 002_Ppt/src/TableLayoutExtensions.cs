using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Ppt.Components.TableDesigner.Model;
using System;
using System.Linq;

/// <summary>
/// Provides help functions for tables
/// </summary>
internal static class TableLayoutExtensions
{
    /// <summary>
    /// Arranges all columns of the table and adopts the heights
    /// </summary>
    /// <param name="table">Table whose <see cref="Column"/> entities should get arranged</param>
    /// <returns>True, if the table was changed, false otherwise</returns>
    internal static bool NormalizeColumnHeights(this Table table)
    {
        // Order matters: autosize is on while columns are placed and measured, then off before
        // SetHeight so the forced height stays. Max throws on a table with no columns.
        bool hasChanges = false;

        // Set adapted column location 
        var items = table.Columns.AllItems();
        foreach (var row in items)
        {
            float colLeft = row.GetLeft();
            float colTop = table.Adorner.BoundingShape.Top;

            // Set Location
            if (row.Adorner.SetLocation(colLeft, colTop))
            {
                hasChanges = true;
            }

            // Enable autosize for components
            row.Adorner.BoundingShape.TextFrame.AutoSize = Microsoft.Office.Interop.PowerPoint.PpAutoSize.ppAutoSizeShapeToFitText;
        }

        // Max height of columns is new table height
        var maxHeight = items.Max((x) => x.Adorner.BoundingShape.Height);
        foreach (var col in items)
        {
            col.Adorner.BoundingShape.TextFrame.AutoSize = Microsoft.Office.Interop.PowerPoint.PpAutoSize.ppAutoSizeNone;

            // The tolerance keeps float noise from reporting unchanged heights as changes.
            if (Math.Abs(col.Adorner.Height - maxHeight) > 0.001)
            {
                hasChanges = true;
            }

            col.Adorner.SetHeight(maxHeight);

            // Arrange columns vertically
            col.Adorner.SetTop(table.Adorner.Top);
        }

        return hasChanges;
    }

    /// <summary>
    /// Returns the left border of a column based on the columns of its table
    /// </summary>
    /// <param name="col">Column to calculate left position for</param>
    /// <returns>Calculated left offset</returns>
    private static float GetLeft(this Column col)
    {
        // Global table left is range positioned within
        float colLeft = col.Table.Adorner.BoundingShape.Left;

        // Gather the left position of the column based on the positions of the other columns before it
        foreach (var shape in col.Table.Columns.AllItems())
        {
            // Sums the widths of preceding columns plus one margin each. Example: left 10, widths
            // 100 and 50, margin 5 gives the third column 170.
            if (shape == col)
            {
                break;
            }

            colLeft += shape.Adorner.BoundingShape.Width() + col.Table.ColumnsMargin;
        }

        return colLeft;
    }
}
