/*
 * Finds table-designer shapes that no longer pass IsValid and removes the matching columns from
 * the table model. CleanupTables takes a snapshot of the first table's shapes as shape-and-tag
 * pairs using RememberOldSelection. It passes them to CleanTableColumns and then calls
 * RestoreOldSelection in a finally block. CleanTableColumns first looks for an invalid grid
 * bounding shape and restores it. It then gathers the columns whose column, cell or cell-content
 * shapes are invalid and removes them under a new undo entry. The tag string of each pair decides
 * which lookup is used.
 */
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Analytics;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Common.Forms;
using Pridania.Miriro.Common.Model;
using Pridania.Miriro.Ppt.Components.TableDesigner.Model;
using Pridania.Miriro.Ppt.Components.TableDesigner.Service;
using Pridania.Miriro.Ppt.Model;
using Microsoft.Office.Core;
using System.Collections.Generic;
using System.Linq;
using Application = Microsoft.Office.Interop.PowerPoint.Application;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

internal static class ClipboardTableCleaner
{
    #region STATIC METHODS

    /// <summary>
    /// Returns true when the bounding shape was restored or at least one column was removed,
    /// passing through the result of CleanTableColumns.
    /// </summary>
    internal static bool CleanupTables()
    {
        using (var log = PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger("TDR", "RestoreElementSelection (Sub)"))
        {
            bool isSelectionChanged = false;
            var oldSelection = RememberOldSelection();
            try
            {
                isSelectionChanged = oldSelection.CleanTableColumns();
            }
            finally
            {
                // This call is in the finally block, so it runs even when the cleanup throws.
                RestoreOldSelection(oldSelection);
            }
            return isSelectionChanged;
        }
    }
    /// <summary>
    /// Each pair holds a shape and its element tag. The bounding check runs before the column
    /// check, and SelectGridColumn may replace the table it found through the ref parameter.
    /// </summary>
    internal static bool CleanTableColumns(this KeyValuePair<Shape, string>[] e)
    {
        using (var log = PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger("TDR", "RestoreElementSelection (Sub)"))
        {
            bool isSelectionChanged = false;
            log.Log("A", "", "RestoreElementSelection (Sub)");
            var table = e.SelectGridByBounding();
            // In legacy rendering mode the bounding shape is not restored, but the column pass
            // below still runs.
            if (table != null && !PridaniaFactory.GetInstance<TableService>().LegacyRenderingMode)
            {
                log.Log("A1.1", "", "RestoreElementSelection (Sub)");
                table.Adorner.RestoreBoundingShape(addToSelection: true);
                log.Log("A2.2", "", "RestoreElementSelection (Sub)");
                isSelectionChanged = true;
                new PridaniaMessageBox("Einige Tabellen wurden entfernt. Die entfernten Tabellen müssen mit der rechten Maustaste im TableDesigner entfernt werden.", "Erinnerung").ShowDialog();
                log.Log("A3.3", "", "RestoreElementSelection (Sub)");
            }
            log.Log("A4", "", "RestoreElementSelection (Sub)");
            // Whenever columns come back non-empty, table is not null below, because
            // SelectGridColumn assigns it each time it adds a column.
            var columns = e.SelectGridColumn(ref table);
            if (columns != null && columns.Any())
            {
                PridaniaFactory.GetInstance<Application>().NewUndoEntryLog("RestoreElementSelection (Sub)");
                PridaniaFactory.GetInstance<TableService>().Tables.RemoveDisposeColumns(columns);
                // If the removal left the table with no columns, its bounding shape is narrowed to
                // 1 cm, which CentimeterToPoints turns into about 28.35 points (72 / 2.54).
                if (table.Columns.Count == 0 && table.Adorner != null && table.Adorner.BoundingShape != null)
                {
                    table.Adorner.BoundingShape.Width = 1f.CentimeterToPoints();
                }
                isSelectionChanged = true;
            }
            return isSelectionChanged;
        }
    }
    /// <summary>
    /// Returns the first table whose adorner bounding shape equals the shape of an invalid
    /// GridBounding pair, or null. After a match, no further pairs are checked.
    /// </summary>
    private static Table SelectGridByBounding(this KeyValuePair<Shape, string>[] e)
    {
        Table table = null;
        foreach (var bounding in e)
        {
            if (bounding.Value == PridaniaPptElementTags.GridBounding && !bounding.Key.IsValid())
            {
                table = PridaniaFactory.GetInstance<TableService>().Tables.FirstOrDefault(t => t.Adorner.BoundingShape == bounding.Key);
                if (table != null)
                {
                    break;
                }
            }
        }
        return table;
    }
    /// <summary>
    /// Returns null, not an empty list, when nothing matches. Column-tagged shapes are searched
    /// across all tables, but cell and content shapes only across the active slide's tables. Each
    /// column is added once, even when several of its shapes match. The table parameter ends as the
    /// owner of the last match, so with invalid shapes in table A and then table B it points to B.
    /// </summary>
    private static IEnumerable<Column> SelectGridColumn(this KeyValuePair<Shape, string>[] e, ref Table table)
    {
        List<Column> columns = null;
        foreach (var column in e)
        {
            if (column.Value == PridaniaPptElementTags.GridColumn && !column.Key.IsValid())
            {
                foreach (var t in PridaniaFactory.GetInstance<TableService>().Tables.AllItems())
                {
                    var c = t.Columns.FirstOrDefault(x => x.Adorner.BoundingShape == column.Key);
                    if (c != null)
                    {
                        table = t;
                        if (columns == null)
                        {
                            columns = new List<Column>();
                        }
                        if (!columns.Contains(c))
                        {
                            columns.Add(c);
                        }
                    }
                }
            }
            else if (column.Value == PridaniaPptElementTags.GridCell ||
                    column.Value == PridaniaPptElementTags.GridCellContentGroup ||
                    column.Value == PridaniaPptElementTags.GridCellContent1 ||
                    column.Value == PridaniaPptElementTags.GridCellContent2
                    )
            {

                // The validity check is inside this branch, so valid cell shapes are skipped
                // without scanning any tables.
                if (!column.Key.IsValid())
                {
                    foreach (var t in PridaniaFactory.GetInstance<TableService>().ActiveSlideTables.AllItems())
                    {
                        // A cell matches through either the underlying shape of its bounding shape
                        // or its content group.
                        var c = t.Cells().FirstOrDefault(x => x.Adorner.BoundingShape.UnderlyingShape == column.Key || x.Adorner.ContentShapeGroup == column.Key);
                        if (c != null)
                        {
                            table = t;
                            if (columns == null)
                            {
                                columns = new List<Column>();
                            }
                            if (!columns.Contains(c.Column))
                            {
                                columns.Add(c.Column);
                            }
                        }
                    }
                }
            }
        }
        return columns;
    }

    private static void RestoreOldSelection(this KeyValuePair<Shape, string>[] e)
    {
    }
    /// <summary>
    /// Only Tables[0] is captured, and with no tables the result is an empty array. Content columns
    /// add their content group under its own Element tag, plus its GridCellContent1/2 children when
    /// the group is an msoGroup. Other cells add their bounding shape, tagged GridCell.
    /// </summary>
    private static KeyValuePair<Shape, string>[] RememberOldSelection()
    {
        List<KeyValuePair<Shape, string>> result = new List<KeyValuePair<Shape, string>>();
        if (PridaniaFactory.GetInstance<TableService>().Tables.Count > 0)
        {
            Table table = PridaniaFactory.GetInstance<TableService>().Tables[0];
            result.Add(new KeyValuePair<Shape, string>(table.Adorner.BoundingShape, PridaniaPptElementTags.GridBounding));

            foreach (var column in table.Columns.AllItems())
            {
                result.Add(new KeyValuePair<Shape, string>(column.Adorner.BoundingShape, PridaniaPptElementTags.GridColumn));
            }
            foreach (var cell in table.Cells().AllItems())
            {
                if (cell.Column.IsContentColumn)
                {
                    string value = cell.Adorner.ContentShapeGroup.Tags.TagValue(PridaniaPptElementTags.Element);
                    // A content group without an Element tag is skipped, together with its
                    // children.
                    if (value != null)
                    {
                        result.Add(new KeyValuePair<Shape, string>(cell.Adorner.ContentShapeGroup, value));
                        if (value == PridaniaPptElementTags.GridCellContentGroup && cell.Adorner.ContentShapeGroup.Type == MsoShapeType.msoGroup)
                        {
                            foreach (Shape x in cell.Adorner.ContentShapeGroup.GroupItems.ToEnumerable<Shape>().ToArray())
                            {
                                value = x.Tags.TagValue(PridaniaPptElementTags.Element);
                                if (value == PridaniaPptElementTags.GridCellContent1 || value == PridaniaPptElementTags.GridCellContent2)
                                {
                                    result.Add(new KeyValuePair<Shape, string>(x, value));
                                }
                            }
                        }
                    }
                }
                else
                {
                    result.Add(new KeyValuePair<Shape, string>(cell.Adorner.BoundingShape.UnderlyingShape, PridaniaPptElementTags.GridCell));
                }
            }
        }
        return result.ToArray();
    }
    #endregion
}
