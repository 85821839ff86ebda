using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Common.Model;
using Pridania.Miriro.Ppt.Components.TableDesigner.Service;
using System;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using Ppt = Microsoft.Office.Interop.PowerPoint;
using TableModel = Pridania.Miriro.Ppt.Components.TableDesigner.Model;
using Pridania.Miriro.Common;

internal static class ShapeTableExtensions
{

  /// <summary>
  /// Gefundene Tabelle von der Shape aus der Selection zurückgeben
  /// </summary>
  /// <param name="e">Selection</param>
  /// <returns>Gefundene Tabelle</returns>
  internal static TableModel.Table TableFromSelection(this Ppt.Selection e)
  {
    TableModel.Table table = null;
    // No selection, or a selection of text or slides rather than shapes, gives null instead of an
    // exception.
    if (e == null || e.Type != Ppt.PpSelectionType.ppSelectionShapes)
    {
      return table;
    }

    // The first selected shape that belongs to a table decides, and the shapes after it are not
    // looked at.
    foreach (Shape shape in e.ShapeRange)
    {
      table = shape.TableFromShape();
      if (table != null)
      {
        break;
      }
    }
    return table;
  }

  /// <summary>
  /// Gefundene Tabelle von der Shape zurückgeben
  /// </summary>
  internal static TableModel.Table TableFromShape(this Ppt.Shape e)
  {
    TableModel.Table table = null;

    // Tag values are matched, not keys, so the element kind is found whatever tag name holds it.
    var tags = e.Tags.ToDictionary();

    // The branches are tried in this order, so a shape carrying several element tags is resolved
    // by the first that matches. A shape with none of them gives null.
    if (tags.ContainsValue(PridaniaPptElementTags.GridBounding))
    {
      table = e.FindTableByBounds();
    }
    else if (tags.ContainsValue(PridaniaPptElementTags.GridColumn))
    {
      table = e.FindColumnByBounds()?.Table;
    }
    else if (tags.ContainsValue(PridaniaPptElementTags.GridCell))
    {
      table = e.FindCellByShape()?.Table;
    }
    else if (tags.ContainsValue(PridaniaPptElementTags.GridCellContentGroup) || tags.ContainsValue(PridaniaPptElementTags.GridCellContent1) || tags.ContainsValue(PridaniaPptElementTags.GridCellContent2))
    {
      // The content group and either content child all lead to the cell's adorner.
      table = e.FindCellAdornerByShape()?.Table;
    }
    else if (tags.ContainsValue(PridaniaPptElementTags.GridSummary))
    {
      table = e.FindSummaryByBounds()?.Table;
    }
    else if (tags.ContainsValue(PridaniaPptElementTags.GridSummaryBoundingCell))
    {
      table = e.FindSummaryCellByShape()?.Table;
    }
    else if (tags.ContainsValue(PridaniaPptElementTags.GridSeperator))
    {
      // A separator reaches its table through its owner, and a null at any step gives null.
      table = e.FindSeperatorByShape()?.Owner?.Table;
    }
    return table;
  }

  /// <summary>
  /// Gefundene Tabellen-Bounding-Shape mittels der gegebenen Shape finden
  /// Die Tabellen-Bounding-Shape ist das äußerste Rechteck der gesamten Tabelle
  /// </summary>
  /// <returns>Gefundene Tabellen-Bounding-Shape oder null</returns>
  internal static TableModel.Table FindTableByBounds(this Ppt.Shape e)
  {
    // Only tables of the active slide are searched, so a shape on another slide gives null.
    return PridaniaFactory.GetInstance<TableService>().ActiveSlideTables.AllItems().
           FirstOrDefault(row => row.Adorner.IsBoundingShapeEqual(e));
  }

  /// <summary>
  /// Gefundene Spalten-Shape mittels der gegebenen Shape finden
  /// Die Spalten-Shape ist das Rechteck einer Spalte
  /// </summary>
  /// <returns>Gefudene Spalte oder null</returns>
  internal static TableModel.Column FindColumnByBounds(this Ppt.Shape e)
  {
    TableModel.Column foundColumn = null;

    foreach (TableModel.Table table in PridaniaFactory.GetInstance<TableService>().ActiveSlideTables.AllItems())
    {
      // Tables are searched in the order AllItems gives them, and the first table with a matching
      // column wins.
      foundColumn = table.Columns.AllItems().FirstOrDefault(column => column.Adorner.IsBoundingShapeEqual(e));
      if (foundColumn != null)
      {
        break;
      }
    }

    return foundColumn;
  }

  /// <summary>
  /// Gefundene Seperator-Shape mittels der gegebenen Shape finden
  /// Die Seperator-Shape ist die Shape, welche einen Trenner im Header bzw in der Summary als Aufgabe hat.
  /// </summary>
  /// <returns>Gefundene Seperator-Shape oder null</returns>
  internal static TableModel.Seperator FindSeperatorByShape(this Ppt.Shape e)
  {
    TableModel.Seperator foundSeperator = null;

    foreach (TableModel.Table table in PridaniaFactory.GetInstance<TableService>().ActiveSlideTables.AllItems())
    {
      // Cells without an adorner or a separator are passed over rather than throwing.
      foundSeperator = table.Cells().AllItems().FirstOrDefault(cell => cell.Adorner != null && cell.Adorner.Seperator != null && cell.Adorner.Seperator.IsEqualShape(e))?.Adorner?.Seperator;
      if (foundSeperator != null)
      {
        break;
      }
    }

    return foundSeperator;
  }

  /// <summary>
  /// Mittels der gegebenen Shape passende TableCell-Shape finden
  /// </summary>
  /// <returns>Gefundene TableCell-Shape oder null</returns> 
  internal static TableModel.Cell FindCellByShape(this Ppt.Shape e)
  {
    TableModel.Cell foundCell = null;

    foreach (TableModel.Table table in PridaniaFactory.GetInstance<TableService>().ActiveSlideTables.AllItems())
    {
      // Matches the cell's bounding shape as well as its content group or a content child.
      foundCell = table.Cells().AllItems().FirstOrDefault(cell => cell.Adorner.IsBoundingShapeEqual(e) || cell.Adorner.IsContentShapeGroupOrContentChildEqual(e));
      if (foundCell != null)
      {
        break;
      }
    }
    return foundCell;
  }

  /// <summary>
  /// Mittels der gegebenen Shape passende TableCellAdorner-Shape finden
  /// </summary>
  /// <returns>Gefundene CellAdorner oder null</returns>
  internal static TableModel.CellAdorner FindCellAdornerByShape(this Ppt.Shape e)
  {
    TableModel.CellAdorner foundCellAdorner = null;

    foreach (TableModel.Table table in PridaniaFactory.GetInstance<TableService>().ActiveSlideTables.AllItems())
    {
      // Unlike FindCellByShape, the cell's bounding shape alone doesn't match here; only its
      // content group or a content child does.
      var foundCell = table.Cells().AllItems().FirstOrDefault(cell => cell.Adorner.IsContentShapeGroupOrContentChildEqual(e));
      if (foundCell != null)
      {
        foundCellAdorner = foundCell.Adorner;
        break;
      }
    }
    return foundCellAdorner;
  }

  /// <summary>
  /// Gefundene FinalShape-Shape mittels der gegebenen Shape finden
  /// Die FinalShape-Shape ist die Shape, welche einen Trenner im Summary als Aufgabe hat.
  /// </summary>
  /// <returns>Gefundene FinalShape-Shape oder null</returns>
  internal static TableModel.FinalSeperatorShape FindFinalSeperatorShape(this Ppt.Shape e)
  {
    TableModel.FinalSeperatorShape foundFinalSeperatorShape = null;

    foreach (TableModel.Table table in PridaniaFactory.GetInstance<TableService>().ActiveSlideTables.AllItems())
    {
      // Tables without final separator shapes are skipped.
      if (table.Final.Shapes != null)
      {
        foreach (TableModel.FinalSeperatorShape finalSeperatorShape in table.Final.Shapes)
        {
          if (finalSeperatorShape.IsEqualShape(e))
          {
            foundFinalSeperatorShape = finalSeperatorShape;
            break;
          }
        }
      }
    }
    return foundFinalSeperatorShape;
  }

  /// <summary>
  /// Gefundene SummarySeperator-Shape mittels der gegebenen Shape finden
  /// Die SummarySeperator-Shape ist die Shape, welche einen Trenner in der Summary als Aufgabe hat.
  /// </summary>
  /// <returns>Gefundene SummarySeperator-Shape oder null</returns>
  internal static TableModel.SummarySeperatorShape FindSummarySeperatorShape(this Ppt.Shape e)
  {
    TableModel.SummarySeperatorShape foundSummarySeperatorShape = null;

    foreach (TableModel.Table table in PridaniaFactory.GetInstance<TableService>().ActiveSlideTables.AllItems())
    {
      // A summary without an adorner, a separator or separator shapes is skipped.
      if (table.Summary.Adorner?.Seperator?.Shapes != null)
      {
        foreach (TableModel.SummarySeperatorShape summarySeperatorShape in table.Summary.Adorner?.Seperator?.Shapes)
        {
          if (summarySeperatorShape.IsEqualShape(e)) 
          {
            foundSummarySeperatorShape = summarySeperatorShape;
          break;
          }
        }
      }
    }
    return foundSummarySeperatorShape;
  }

  /// <summary>
  /// Mittels der gegebenen Shape passende Summary-Shape finden
  /// </summary>
  /// <returns>Gefundene Summary-Shape oder null</returns>
  internal static TableModel.Summary FindSummaryByBounds(this Ppt.Shape e)
  {
    TableModel.Summary foundSummary = null;

    foreach (TableModel.Table table in PridaniaFactory.GetInstance<TableService>().ActiveSlideTables.AllItems())
    {
      // Comparing with true counts a missing adorner as no match.
      if (table.Summary.Adorner?.IsBoundingShapeEqual(e) == true)
      {
        foundSummary = table.Summary;
        break;
      }
    }
    return foundSummary;
  }

  /// <summary>
  /// Mittels der gegebenen Shape passende SummaryCell-Shape finden
  /// </summary>
  /// <returns>Gefundene SummaryCell-Shape oder null</returns>
  internal static TableModel.SummaryCell FindSummaryCellByShape(this Ppt.Shape e)
  {
    Ppt.Shape tempShape = e;
    TableModel.SummaryCell foundCell = null;

    foreach (TableModel.Table table in PridaniaFactory.GetInstance<TableService>().ActiveSlideTables.AllItems())
    {
      foundCell = table.Summary.Cells.FirstOrDefault(cell => cell.Adorner.IsBoundingShapeEqual(tempShape));
      if (foundCell != null)
      {
        break;
      }
    }
    return foundCell;
  }

}
