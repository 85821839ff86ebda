using System;
using System.Collections.Generic;
using System.Linq;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Ppt.Components.TableDesigner.Model;
using Pridania.Miriro.Ppt.Components.TableDesigner.Service;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

/// <summary>
/// Paints the designer tables for the table observer: the table a selection's shapes belong to, the tables of the active slide that no longer match their model, or all of them.
/// </summary>
internal static class TablePainting2
{
    /// <summary>
    /// Finds the table whose shapes in the selection were changed and paints it.
    /// </summary>
    internal static RefreshAction ApplyTableChange(KeyValuePair<Shape, string>[] selection, PaintSelection paintSelection)
    {
        if (selection == null || selection.Length == 0)
        {
            return RefreshAction.None;
        }

        var table = selection.ResolveTable(out TableValidationReason reason);
        if (table == null)
        {
            return RefreshAction.None;
        }

        return Paint(table, reason, paintSelection == PaintSelection.Default ? null : selection);
    }

    internal static void PaintAllTables()
    {
        foreach (var table in PridaniaFactory.GetInstance<TableService>().Tables.AllItems())
        {
            TryPaintTable(table, null);
        }
    }

    /// <summary>
    /// Paints the tables of the active slide whose shapes no longer match their model.
    /// </summary>
    internal static void RepaintActiveSlideTables()
    {
        foreach (var table in PridaniaFactory.GetInstance<TableService>().ActiveSlideTables.AllItems())
        {
            if (table.Adorner.BoundingShape.IsValid() && table.Validate())
            {
                TryPaintTable(table, null);
            }
        }
    }

    /// <summary>
    /// Paints the table; a failure is kept in the table's paint state instead of thrown.
    /// </summary>
    internal static RefreshAction TryPaintTable(Table table, KeyValuePair<Shape, string>[] selection)
    {
        try
        {
            return PaintTable(table, selection);
        }
        catch (Exception exception)
        {
            table.StateMessage = exception.Message;
            table.PaintStateTrace = exception.ToString();
            table.PaintState = TablePaintState.Error;
            return RefreshAction.Error;
        }
    }

    internal static RefreshAction PaintTable(Table table, KeyValuePair<Shape, string>[] selection)
    {
        return Paint(table, TableValidationReason.Other, selection);
    }

    private static RefreshAction Paint(Table table, TableValidationReason reason, KeyValuePair<Shape, string>[] selection)
    {
        if (!table.Adorner.BoundingShape.IsValid())
        {
            return RefreshAction.Deleted;
        }

        var tableSelections = selection.ToTableSelections(table);
        TablePainting.PaintTable(table, TablePaintMode.PreviewRender, reason);
        table.PaintState = TablePaintState.Normal;
        tableSelections.SelectTableSelections(table);
        return RefreshAction.Paint;
    }
}
