/*
 * Works out which table-designer table a selection of PowerPoint shapes belongs to, where each
 * shape is paired with its element tag string, and brings the table model back in line with edits
 * the user made to those shapes. ResolveTable tries thirteen private strategies in a fixed order
 * and returns the first non-null table. Each strategy scans the array for one or two tags, finds
 * the model element behind each matching shape, and checks whether that element's coordinates or
 * shape property values differ from what the model expects. Many strategies write the change back
 * before returning: they resize columns, or copy a style from the edited shape into the table and
 * then onto sibling shapes. Some strategies change the model even when they return null, so the
 * order of the chain decides which edits are applied.
 */
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Analytics;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Common.Model;
using Pridania.Miriro.Common.Model.Base;
using Pridania.Miriro.Ppt.Components.TableDesigner.Model;
using Pridania.Miriro.Ppt.Components.TableDesigner.Service;
using Pridania.Miriro.Ppt.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

/// <summary>
/// Holds the table lookup as extension methods. ResolveTable is the internal entry point and
/// extends the shape/tag array; every other member is a private strategy or comparison helper that
/// only ResolveTable or another helper calls.
/// </summary>
internal static class TableLocatorExtensions
{
    // #####################
    // # Construct over table adorner
    // #####################
    /// <summary>
    /// Tries to find a valid table over given array of chosen ppt shapes.
    /// </summary>
    /// <param name="shapes">Array shapes</param>
    /// <param name="reason">Set when a table was found over invalid coordinates</param>
    /// <returns>Matching table or none</returns>
    internal static Table ResolveTable(this KeyValuePair<PowerPoint.Shape, string>[] shapes, out TableValidationReason reason)
    {
        // The reason starts as Other and only two strategies overwrite it, the grid adorner and
        // table cell coordinate checks. Every other success, and the final null result, leaves
        // Other for the caller.
        reason = TableValidationReason.Other;
        // ------------------
        // Sort out invalid 
        // state later
        // ------------------
        Table result = null;
        // The logger scope wraps the whole chain and is disposed on every exit path, including the
        // early returns inside the block.
        using (var logger = PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger(StringLookup.Get(-21806342), StringLookup.Get(-21806400)))
        {
            
            // #####################
            // # Construct over table adorner (invalid coordinates)
            // #####################
            result = ConstructFromTableGridAdorner(shapes);
            if (result != null)
            {
                reason = TableValidationReason.InvalidTableAdornerCoordinates;
                return result;
            }

            // #####################
            // # Construct over column bounding
            // #####################
            result = ConstructFromColumnBounding(shapes)?.Table;
            if (result != null)
            {
                return result;
            }

            // #####################
            // # Construct over column header bounding
            // #####################
            result = ConstructFromColumnHeaderBounding(shapes)?.Table;
            if (result != null)
            {
                return result;
            }

            // #####################
            // # Construct over table cells (invalid coordinates)
            // #####################
            result = ConstructFromTableCells(shapes)?.Table;
            if (result != null)
            {
                reason = TableValidationReason.InvalidTableCellsCoordinates;
                return result;
            }
            // #####################
            // # Construct over seperator
            // #####################
            result = ConstructFromSeperatorBounding(shapes)?.Owner?.Table;
            if (result != null)
            {
                return result;
            }
            // #####################
            // # Construct over summary row
            // #####################
            result = ConstructFromSummaryBounding(shapes);
            if (result != null)
            {
                return result;
            }
            // #####################
            // # Construct over cell bounding (invalid shape property values)
            // #####################
            result = ConstructFromCellBoundingShapesPropertyValues(shapes);
            if (result != null)
            {
                return result;
            }
            // #####################
            // # Construct over seperator (invalid shape property values)
            // #####################
            result = ConstructFromSeperatorShapePropertyValues(shapes);
            if (result != null)
            {
                return result;
            }
            // #####################
            // # Construct over summary seperator (invalid coordinates)
            // #####################
            result = ConstructFromSummarySeperatorBounding(shapes);
            if (result != null)
            {
                return result;
            }
            // #####################
            // # Construct over summary (invalid shape property values)
            // #####################
            result = ConstructFromSummaryShapesPropertyValues(shapes);
            if (result != null)
            {
                return result;
            }
            // #####################
            // # Construct over summary seperator (invalid shape property values)
            // #####################
            result = ConstructFromSummarySeperatorShapePropertyValues(shapes);
            if (result != null)
            {
                return result;
            }
            // #####################
            // # Construct over final seperator (invalid coordinates)
            // #####################
            result = ConstructFromFinalSeperatorBounding(shapes);
            if (result != null)
            {
                return result;
            }
            // #####################
            // # Construct over final seperator (invalid shape property values)
            // #####################
            result = ConstructFromFinalSeperatorShapePropertyValues(shapes);
            if (result != null)
            {
                return result;
            }
        }
        // Reached only when all thirteen strategies return null. The reason is still Other at this
        // point.
        return null;
    }
    /// <summary>
    /// Scans shapes tagged as grid bounding shapes, looks up the table whose bounds match each one,
    /// and returns the first table whose adorner reports invalid coordinates. It changes nothing in
    /// the model. It only picks the table so the caller can rebuild it.
    /// </summary>
    private static Table ConstructFromTableGridAdorner(KeyValuePair<PowerPoint.Shape, string>[] shapes)
    {
        // ----------------------------
        // When the card grid adorner has valid coordinates, then
        // cells are only recognized.
        // BUT not the whole structure of a card (merged cells).
        // -----------------------------
        Table result = null;
        using (var logger = PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger(StringLookup.Get(-21806342), StringLookup.Get(-21804052)))
        {
            foreach (KeyValuePair<PowerPoint.Shape, string> shape in shapes)
            {
                // Both conditions use &&, so IsValid is only called on shapes that carry the grid
                // bounding tag, and the bounds lookup only runs on valid shapes.
                if (shape.Value == PridaniaPptElementTags.GridBounding
                    && shape.Key.IsValid())
                {
                    var table = shape.Key.FindTableByBounds();
                    if (table != null && table.Adorner.HasInvalidCoordinates())
                    {
                        result = table;
                        // The first qualifying table wins. Later grid bounding shapes in the array
                        // are not examined.
                        break;
                    }
                }
            }
            // Logs only on success. A miss is silent here.
            if (result != null)
            {
                logger.Log(StringLookup.Get(-21806377), StringLookup.Get(-21806342), StringLookup.Get(-21804052));
            }
            return result;
        }
    }
    /// <summary>
    /// Finds the first column bounding shape whose column adorner has invalid coordinates and
    /// returns that column. Before returning it clamps the column's content width to the new
    /// bounding width when a content column now holds content wider than its bounding shape. For
    /// example, a bounding width of 120 with one cell's content group at 150 sets ContentWidth to
    /// 120.
    /// </summary>
    private static Column ConstructFromColumnBounding(KeyValuePair<PowerPoint.Shape, string>[] shapes)
    {
        // ---------------------
        // Selected Shape:  Column bounding shape
        // Using: Col        
        // ---------------------
        Column result = null;
        using (var logger = PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger(StringLookup.Get(-21806342), StringLookup.Get(-21803969)))
        {
            foreach (KeyValuePair<PowerPoint.Shape, string> shape in shapes)
            {
                if (shape.Value == PridaniaPptElementTags.GridColumn
                    && shape.Key.IsValid())
                {
                    var column = shape.Key.FindColumnByBounds();
                    // Comparing the nullable result with true treats a column without an adorner
                    // the same as one with valid coordinates, so that column is skipped.
                    if (column != null && column.Adorner?.HasInvalidCoordinates() == true)
                    {
                        // Only content columns are clamped. Any stops at the first cell whose
                        // content group is wider, and one such cell is enough to set the width for
                        // the whole column.
                        if (column.IsContentColumn &&
                            column.Cells().Any(e => e.Adorner.ContentShapeGroup.Width > column.Adorner.BoundingShape.Width))
                        {
                            column.ContentWidth = column.Adorner.BoundingShape.Width;
                        }
                        result = column;
                        break;
                    }
                }
            }
            if (result != null)
            {
                logger.Log(StringLookup.Get(-21806327), StringLookup.Get(-21806342), StringLookup.Get(-21803969));
            }
            return result;
        }
    }
    /// <summary>
    /// Scans column-tagged shapes again, this time comparing the column header shape's property
    /// values with the table's stored header style. On ChangedBoundElement it copies the style from
    /// the edited shape into the table and returns the column. On ChangedBoundChild it also copies
    /// the new style onto the bounding shapes of all the other columns.
    /// </summary>
    private static Column ConstructFromColumnHeaderBounding(KeyValuePair<PowerPoint.Shape, string>[] shapes)
    {
        // ---------------------
        // Selected Shape:  Column header bounding shape
        // Using: Bczw        
        // ---------------------
        Column result = null;
        using (var logger = PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger(StringLookup.Get(-21806342), StringLookup.Get(-21803943)))
        {
            foreach (KeyValuePair<PowerPoint.Shape, string> shape in shapes)
            {
                if (shape.Value == PridaniaPptElementTags.GridColumn
                    && shape.Key.IsValid())
                {
                    var column = shape.Key.FindColumnByBounds();

                    // The state is null when no column is found. Both enum comparisons below are
                    // then false, so the shape is ignored.
                    var state = column?.Table.HasValidColumnHeaderShapePropertyValues(shape.Key);

                    if (column != null && state == SameResult.ChangedBoundElement)
                    {
                        // Reads the header style from the shape the user edited. The table now
                        // holds that style as its header style.
                        column.Table.ColumnHeaderStyleFromSource(shape.Key);
                        result = column;
                        break;
                    }
                    else if (column != null && state == SameResult.ChangedBoundChild)
                    {
                        column.Table.ColumnHeaderStyleFromSource(shape.Key);
                        // ----------------------------
                        //Apply new style to others
                        // ----------------------------
                        foreach (var sibling in column.Table.Columns.AllItems())
                        {
                            // Skips the source column by index, because its shape already carries
                            // the style that was just read from it.
                            if (column.Index != sibling.Index)
                            {
                                // Pushes the stored header style onto each sibling column's
                                // bounding shape, so every header matches the edited one.
                                column.Table.ColumnHeaderStyleToTarget(sibling.Adorner.BoundingShape);
                            }
                        }
                        // Stops the scan after the first propagation, so only one header edit is
                        // applied per call.
                        break;
                    }
                }
            }
            if (result != null)
            {
                logger.Log(StringLookup.Get(-21806230), StringLookup.Get(-21806342), StringLookup.Get(-21803943));
            }
            return result;
        }
    }
    /// <summary>
    /// Looks up the separator behind each valid separator-tagged shape and keeps any separator
    /// whose coordinates are invalid. The loop has no break, so when several qualify the last one
    /// in array order is returned. ResolveTable then reaches the table through the separator's
    /// owner.
    /// </summary>
    private static Seperator ConstructFromSeperatorBounding(KeyValuePair<PowerPoint.Shape, string>[] shapes)
    {
        // ---------------------
        // Selected Shape:  Shape seperator shape
        // Using: Col        
        // ---------------------
        Seperator result = null;
        using (var logger = PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger(StringLookup.Get(-21806342), StringLookup.Get(-21803802)))
        {
            foreach (KeyValuePair<PowerPoint.Shape, string> shape in shapes)
            {
                if (shape.Value == PridaniaPptElementTags.GridSeperator
                    && shape.Key.IsValid())
                {
                    var seperator = shape.Key.FindSeperatorByShape();
                    if (seperator?.HasInvalidCoordinates() == true)
                    {
                        result = seperator;
                    }
                }
            }
            return result;
        }
    }
    /// <summary>
    /// Handles two kinds of summary shapes. A moved summary bounding shape returns its table
    /// unchanged. A moved summary bounding cell first realigns its column's adorner to the cell and
    /// then returns the table. The first qualifying shape of either kind ends the scan.
    /// </summary>
    private static Table ConstructFromSummaryBounding(KeyValuePair<PowerPoint.Shape, string>[] shapes)
    {
        // ---------------------
        // Selected Shape:  Summary bounding shape
        // Using: Col and sum        
        // ---------------------
        Table result = null;
        using (var logger = PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger(StringLookup.Get(-21806342), StringLookup.Get(-21803368)))
        {
            foreach (KeyValuePair<PowerPoint.Shape, string> shape in shapes)
            {
                if (shape.Value == PridaniaPptElementTags.GridSummary)
                {
                    // ---------------
                    // Construct by checking the summary bounding
                    // ---------------
                    if (!shape.Key.IsValid())
                    {
                        continue;
                    }
                    var summary = shape.Key.FindSummaryByBounds();
                    if (summary == null)
                    {
                        continue;
                    }
                    if (summary.Adorner?.HasInvalidCoordinates() == true)
                    {
                        result = summary.Table;
                        break;
                    }
                }
                else if (shape.Value == PridaniaPptElementTags.GridSummaryBoundingCell
                    && shape.Key.IsValid())
                {
                    var scell = shape.Key.FindSummaryCellByShape();
                    if (scell != null && scell.Adorner?.HasInvalidCoordinates() == true)
                    {
                        // The column follows the summary cell. For example, a summary cell
                        // bounding at left 200 and width 80 sets the column adorner to left 200
                        // and width 80. Left is set before width.
                        scell.Column.Adorner.SetLeft(scell.Adorner.BoundingShape.Left);
                        scell.Column.Adorner.SetWidth(scell.Adorner.BoundingShape.Width);
                        result = scell.Table;
                        break;
                    }
                }
            }
            if (result != null)
            {
                logger.Log(StringLookup.Get(-21806270), StringLookup.Get(-21806342), StringLookup.Get(-21803368));
            }
            return result;
        }
    }
    /// <summary>
    /// Realigns columns to cells the user moved or resized, and returns the last cell adjusted. A
    /// bounding cell shape drives the column's position and width from the cell. A content shape or
    /// content group drives the column's content size, and the column only grows to fit that
    /// content. The scan does not stop at the first hit, so several columns can be adjusted in one
    /// call.
    /// </summary>
    private static Cell ConstructFromTableCells(KeyValuePair<PowerPoint.Shape, string>[] shapes)
    {
        // ---------------------
        // Selected Shape:  Bounding or content shape
        // Using: Col        
        // ---------------------
        Cell result = null;
        // Indexes of columns already adjusted in this call. Each column is realigned at most once,
        // even when several of its cells are in the selection, and the first matching cell in
        // array order decides the result.
        List<int> cols = new List<int>();
        using (var logger = PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger(StringLookup.Get(-21806342), StringLookup.Get(-21803756)))
        {

            foreach (KeyValuePair<PowerPoint.Shape, string> shape in shapes)
            {
                if (shape.Value == PridaniaPptElementTags.GridCell)
                {
                    if (shape.Key.IsValid())
                    {
                        var cell = shape.Key.FindCellByShape();
                        if (cell != null && !cols.Contains(cell.Column.Index) &&
                            cell.Adorner?.HasInvalidCoordinates() == true)
                        {
                            // The column adorner takes the cell bounding's left and width, so the
                            // whole column snaps to the edited cell.
                            cell.Column.Adorner.SetLeft(cell.Adorner.BoundingShape.Left);
                            cell.Column.Adorner.SetWidth(cell.Adorner.BoundingShape.Width);
                            // Shrinks content that no longer fits. For example, a bounding width
                            // of 90 with a 110-wide content group sets both the cell content width
                            // and the column's ContentWidth to 90.
                            if (cell.Adorner.HasContent && cell.Adorner.ContentShapeGroup.Width > cell.Adorner.BoundingShape.Width)
                            {
                                cell.Adorner.SetContentWidth(cell.Adorner.BoundingShape.Width);
                                cell.Column.ContentWidth = cell.Adorner.BoundingShape.Width;
                            }
                            result = cell;
                            // Recording the index keeps later shapes from the same column from
                            // realigning it a second time.
                            cols.Add(cell.Column.Index);
                        }
                    }
                }
                else if ((shape.Value == PridaniaPptElementTags.GridCellContentGroup
                    || shape.Value == PridaniaPptElementTags.GridCellContent1
                    || shape.Value == PridaniaPptElementTags.GridCellContent2))
                {
                    if (shape.Key.IsValid())
                    {
                        // This lookup returns the cell adorner, not the cell. Parent leads back to
                        // the cell and its column.
                        var cell = shape.Key.FindCellAdornerByShape();
                        if (cell != null && !cols.Contains(cell.Parent.Column.Index)
                            && cell?.HasInvalidCoordinates() == true)
                        {
                            // Takes the column's content size from the edited content group before
                            // the bounding is compared against it.
                            cell.Parent.Column.ResizeContent(cell.ContentShapeGroup);
                            // Grow-only check. For example, a ContentWidth of 140 against a
                            // bounding width of 100 widens the bounding to 140, but narrower
                            // content never shrinks the column. Height follows the same rule
                            // below.
                            if (cell.Parent.Column.ContentWidth > cell.Parent.Column.Adorner.BoundingShape.Width)
                            {
                                cell.Parent.Column.Adorner.SetWidth(cell.Parent.Column.ContentWidth);
                            }
                            if (cell.Parent.Column.ContentHeight > cell.Parent.Column.Adorner.BoundingShape.Height)
                            {
                                cell.Parent.Column.Adorner.SetHeight(cell.Parent.Column.ContentHeight);
                            }
                            // The result is the owning cell, so both branches hand ResolveTable a
                            // Cell.
                            result = cell.Parent;
                            cols.Add(cell.Parent.Column.Index);
                        }
                    }
                }
            }
            if (result != null)
            {
                logger.Log(StringLookup.Get(-21806172), StringLookup.Get(-21806342), StringLookup.Get(-21803756));
            }
            return result;
        }
    }
    /// <summary>
    /// Returns the table of the first final separator whose coordinates are invalid. It changes
    /// nothing in the model and logs nothing.
    /// </summary>
    private static Table ConstructFromFinalSeperatorBounding(KeyValuePair<PowerPoint.Shape, string>[] shapes)
    {
        // ---------------------
        // Selected Shape:  Final seperator
        // Using: sep and Col       
        // ---------------------
        Table result = null;
        using (var logger = PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger(StringLookup.Get(-21806342), StringLookup.Get(-21806205)))
        {
            foreach (KeyValuePair<PowerPoint.Shape, string> shape in shapes)
            {
                if (shape.Value == PridaniaPptElementTags.GridFinalSeperator &&
                   shape.Key.IsValid())
                {
                    var sep = shape.Key.FindFinalSeperatorShape();
                    if (sep?.HasInvalidCoordinates() == true)
                    {
                        result = sep.Table;
                        break;
                    }
                }
            }
            return result;
        }
    }
    /// <summary>
    /// Returns the table that owns the first summary separator with invalid coordinates, and logs
    /// on success. It changes nothing in the model.
    /// </summary>
    private static Table ConstructFromSummarySeperatorBounding(KeyValuePair<PowerPoint.Shape, string>[] shapes)
    {
        // ---------------------
        // Selected Shape:  Final seperator
        // Using: ssh    
        // ---------------------
        Table result = null;
        using (var logger = PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger(StringLookup.Get(-21806342), StringLookup.Get(-21803090)))
        {
            foreach (KeyValuePair<PowerPoint.Shape, string> shape in shapes)
            {
                if (shape.Value == PridaniaPptElementTags.GridSummarySeperator &&
                    shape.Key.IsValid())
                {
                    var ssh = shape.Key.FindSummarySeperatorShape();
                    if (ssh?.HasInvalidCoordinates() == true)
                    {
                        result = ssh.Owner.Table;
                        break;
                    }
                }
            }
            if (result != null)
            {
                logger.Log(StringLookup.Get(-21806081), StringLookup.Get(-21806342), StringLookup.Get(-21803090));
            }
            return result;
        }
    }
    /// <summary>
    /// Compares a final separator's properties with the table's stored separator style. On
    /// ChangedBoundElement it reads the style from the shape and returns the table. On
    /// ChangedBoundChild it reads the style and pushes it to every cell separator, every summary
    /// separator and the final separators of the other columns, then stops scanning.
    /// </summary>
    private static Table ConstructFromFinalSeperatorShapePropertyValues(KeyValuePair<PowerPoint.Shape, string>[] shapes)
    {
        // ---------------------
        // Selected Shape:  Final seperator
        // Using: sep        
        // ---------------------
        Table result = null;
        using (var logger = PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger(StringLookup.Get(-21806342), StringLookup.Get(-21806037)))
        {
            foreach (KeyValuePair<PowerPoint.Shape, string> shape in shapes)
            {
                if (shape.Key.IsValid() &&
                    shape.Value == PridaniaPptElementTags.GridFinalSeperator)
                {
                    var sep = shape.Key.FindFinalSeperatorShape();
                    if (sep != null)
                    {
                        // The table judges the separator against its own stored separator style,
                        // and the outcome decides between updating only the table and restyling
                        // all separators.
                        var state = sep.Table.HasValidSeperatorShapePropertyValues(sep);
                        if (SameResult.ChangedBoundElement == state)
                        {
                            sep.Table.SeperatorStyleFromSource(shape.Key);
                            result = sep.Table;
                            break;
                        }
                        else if (SameResult.ChangedBoundChild == state)
                        {
                            sep.Table.SeperatorStyleFromSource(shape.Key);
                            // ----------------------------
                            //Apply new style to others
                            // ----------------------------
                            foreach (var sibling in sep.Table.Cells().AllItems())
                            {
                                // Only cells that own their bounding shape are restyled, so a
                                // shape is styled through its owning cell only.
                                if (sibling.Adorner.IsBoundingShapeOwner)
                                {
                                    if (sibling?.Adorner?.Seperator?.Shape != null)
                                    {
                                        sep.Table.SeperatorStyleToTarget(sibling.Adorner.Seperator.Shape);
                                    }
                                }
                            }
                            // Summary itself is dereferenced without a null check, while a missing
                            // adorner or separator just skips the summary step.
                            var summaryShapes = sep.Table.Summary.Adorner?.Seperator?.Shapes;
                            if (summaryShapes != null)
                            {
                                foreach (var summaryShape in summaryShapes)
                                {
                                    sep.Table.SeperatorStyleToTarget(summaryShape.UnderlyingShape);
                                }
                            }
                            var finalShapes = sep.Table.Final?.Shapes;
                            // With no final shapes the loop is left here. The cell and summary
                            // separators are already restyled by this point.
                            if (finalShapes == null)
                            {
                                break;
                            }
                            foreach (var finalShape in finalShapes)
                            {
                                // Skips the final separator in the source column, since its shape
                                // is the one the style was just read from.
                                if (finalShape.Column.Index != sep.Column.Index)
                                {
                                    sep.Table.SeperatorStyleToTarget(finalShape.UnderlyingShape);
                                }
                            }
                            break;
                        }
                    }
                }
            }
            if (result != null)
            {
                logger.Log(StringLookup.Get(-21806079), StringLookup.Get(-21806342), StringLookup.Get(-21806037));
            }
            return result;
        }
    }

    /// <summary>
    /// Same flow as the final separator variant but starts from a row separator shape. On
    /// ChangedBoundChild it restyles the separators of every other bounding-owner cell, every
    /// summary separator and every final separator, then stops scanning.
    /// </summary>
    private static Table ConstructFromSeperatorShapePropertyValues(KeyValuePair<PowerPoint.Shape, string>[] shapes)
    {
        // ---------------------
        // Selected Shape:  Shape seperator shape
        // Using: sep        
        // ---------------------
        Table result = null;
        using (var logger = PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger(StringLookup.Get(-21806342), StringLookup.Get(-21806958)))
        {
            foreach (KeyValuePair<PowerPoint.Shape, string> shape in shapes)
            {
                if (shape.Key.IsValid()
                    && shape.Value == PridaniaPptElementTags.GridSeperator)
                {
                    var sep = shape.Key.FindSeperatorByShape();
                    // A separator without a shape cannot be compared, so it is passed over.
                    if (sep != null && sep.Shape != null)
                    {
                        var state = sep.Owner.Table.HasValidSeperatorShapePropertyValues(sep);
                        if (SameResult.ChangedBoundElement == state)
                        {
                            sep.Owner.Table.SeperatorStyleFromSource(shape.Key);
                            result = sep.Owner.Table;
                            break;
                        }
                        else if (SameResult.ChangedBoundChild == state)
                        {
                            sep.Owner.Table.SeperatorStyleFromSource(shape.Key);
                            // ----------------------------
                            //Apply new style to others
                            // ----------------------------
                            foreach (var row in sep.Owner.Table.Cells().AllItems())
                            {
                                // HasSameCoordinates against the separator owner's parent excludes
                                // the source row, whose separator already has the new style.
                                if (row.Adorner.IsBoundingShapeOwner &&
                                    !row.HasSameCoordinates(sep.Owner.Parent))
                                {
                                    if (row?.Adorner?.Seperator.Shape != null)
                                    {
                                        sep.Owner.Table.SeperatorStyleToTarget(row.Adorner.Seperator.Shape);
                                    }
                                }
                            }
                            // Summary separators are all restyled here. No column is excluded,
                            // because the edit came from a row separator.
                            var summaryShapes = sep.Owner.Table.Summary.Adorner?.Seperator?.Shapes;
                            if (summaryShapes != null)
                            {
                                foreach (var summaryShape in summaryShapes)
                                {
                                    sep.Owner.Table.SeperatorStyleToTarget(summaryShape.UnderlyingShape);
                                }
                            }
                            var finalShapes = sep.Owner.Table.Final?.Shapes;
                            if (finalShapes == null)
                            {
                                break;
                            }
                            // Unlike the final separator variant, every final separator is
                            // restyled, including the one in the source separator's column.
                            foreach (var finalShape in finalShapes)
                            {
                                sep.Owner.Table.SeperatorStyleToTarget(finalShape.UnderlyingShape);
                            }
                            break;
                        }
                    }
                }
            }
            return result;
        }
    }
    /// <summary>
    /// Starts from a summary separator shape. On ChangedBoundElement it reads the style into the
    /// table and returns it. On ChangedBoundChild it reads the style and pushes it to all cell
    /// separators, the summary separators of the other columns and all final separators.
    /// </summary>
    private static Table ConstructFromSummarySeperatorShapePropertyValues(KeyValuePair<PowerPoint.Shape, string>[] shapes)
    {
        // ---------------------
        // Selected Shape: Summary shape seperator
        // Using: ssh        
        // ---------------------
        Table result = null;
        using (var logger = PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger(StringLookup.Get(-21806342), StringLookup.Get(-21803045)))
        {
            foreach (KeyValuePair<PowerPoint.Shape, string> shape in shapes)
            {
                if (shape.Key.IsValid()
                    && shape.Value == PridaniaPptElementTags.GridSummarySeperator)
                {
                    var ssh = shape.Key.FindSummarySeperatorShape();
                    // The state is null when no summary separator is found, and both comparisons
                    // below then fail.
                    var state = ssh?.Owner.Table.HasValidSeperatorShapePropertyValues(ssh);
                    if (ssh != null && SameResult.ChangedBoundElement == state)
                    {
                        ssh.Owner.Table.SeperatorStyleFromSource(shape.Key);
                        result = ssh.Owner.Table;
                        break;
                    }
                    else if (ssh != null && SameResult.ChangedBoundChild == state)
                    {
                        ssh.Owner.Table.SeperatorStyleFromSource(shape.Key);
                        // ----------------------------
                        //Apply new style to others
                        // ----------------------------
                        foreach (var row in ssh.Owner.Table.Cells().AllItems())
                        {
                            if (row.Adorner.IsBoundingShapeOwner)
                            {
                                if (row?.Adorner?.Seperator.Shape != null)
                                {
                                    ssh.Owner.Table.SeperatorStyleToTarget(row.Adorner.Seperator.Shape);
                                }
                            }
                        }
                        var summaryShapes = ssh.Owner.Table.Summary.Adorner?.Seperator?.Shapes;
                        if (summaryShapes != null)
                        {
                            foreach (var summaryShape in summaryShapes)
                            {
                                // Skips the summary separator in the edited column, because it is
                                // the style's source.
                                if (summaryShape.Column.Index != ssh.Column.Index)
                                {
                                    ssh.Owner.Table.SeperatorStyleToTarget(summaryShape.UnderlyingShape);
                                }
                            }
                        }
                        var finalShapes = ssh.Owner.Table.Final?.Shapes;
                        if (finalShapes == null)
                        {
                            break;
                        }
                        foreach (var finalShape in finalShapes)
                        {
                            ssh.Owner.Table.SeperatorStyleToTarget(finalShape.UnderlyingShape);
                        }
                        break;
                    }
                }
            }
            return result;
        }
    }

    /// <summary>
    /// Syncs summary shape properties back into the model. For the summary bounding, any result
    /// other than Same copies the properties from the shape. For a summary bounding cell,
    /// ChangedBoundElement copies them and returns the table at once, while ChangedBoundChild
    /// copies them and keeps scanning.
    /// </summary>
    private static Table ConstructFromSummaryShapesPropertyValues(KeyValuePair<PowerPoint.Shape, string>[] shapes)
    {
        // ---------------------
        // Selected Shape: Summary shape 
        // Using: sum and scell 
        // ---------------------
        Table result = null;
        using (var logger = PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger(StringLookup.Get(-21806342), StringLookup.Get(-21805942)))
        {
            foreach (KeyValuePair<PowerPoint.Shape, string> shape in shapes)
            {
                if (shape.Key.IsValid())
                {
                    if (shape.Value == PridaniaPptElementTags.GridSummary)
                    {
                        var summary = shape.Key.FindSummaryByBounds();
                        if (summary != null)
                        {
                            // The check goes through the table's Summary, not the summary instance
                            // the lookup returned.
                            var state = summary.Table.Summary.BoundingShapeHasValidPropertyValues();
                            if (state != SameResult.Same)
                            {
                                summary.Table.Summary.BoundingShapeFromSource(shape.Key);
                            }
                        }
                    }
                    else if (shape.Value == PridaniaPptElementTags.GridSummaryBoundingCell)
                    {
                        var scell = shape.Key.FindSummaryCellByShape();
                        if (scell != null)
                        {
                            // The column compares its stored summary bounding properties with the
                            // cell's current bounding shape.
                            var state = scell.Column.SummaryBoundingHasValidProperties(scell.Adorner.BoundingShape);
                            if (SameResult.ChangedBoundElement == state)
                            {
                                scell.Column.SummaryBoundingShapeFromSource(scell.Adorner);
                                result = scell.Table;
                                break;
                            }
                            else if (SameResult.ChangedBoundChild == state)
                            {
                                scell.Column.SummaryBoundingShapeFromSource(scell.Adorner);
                            }
                        }
                    }
                }
            }
            return result;
        }
    }
    /// <summary>
    /// Copies property edits on cell bounding and content shapes back into their column's stored
    /// styles, and spreads child-level changes to the matching shapes in the same column. The scan
    /// covers the whole array and does not stop at the first hit, so every edited cell is handled.
    /// The last element-level change decides the returned table. Shapes that fail IsValid, and tags
    /// this method does not handle, are only logged.
    /// </summary>
    private static Table ConstructFromCellBoundingShapesPropertyValues(KeyValuePair<PowerPoint.Shape, string>[] shapes)
    {
        // ---------------------
        // Selected Shape: Bounding shape 
        // Using: c and ct  
        // ---------------------
        Table result = null;
        using (var logger = PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger(StringLookup.Get(-21806342), StringLookup.Get(-21807001)))
        {
            // ------------------
            //When an empty table is there,
            //We wanna update its width and resprend.
            //Which say use the width to resprend.
            // ------------------
            if (shapes.Length == 0)
            {
                logger.Log(StringLookup.Get(-21805991), StringLookup.Get(-21806342), StringLookup.Get(-21807001));
            }
            foreach (KeyValuePair<PowerPoint.Shape, string> shape in shapes)
            {
                if (shape.Key.IsValid())
                {
                    if (shape.Value == PridaniaPptElementTags.GridCell)
                    {
                        var cell = shape.Key.FindCellByShape();
                        if (cell == null)
                        {
                            continue;
                        }
                        // The column judges the cell's bounding shape against its stored bounding
                        // style. ChangedBoundElement updates only the column, while
                        // ChangedBoundChild also restyles the sibling cells.
                        var state = cell.Column.HasValidBoundingShapePropertyValues(cell.Adorner);
                        if (SameResult.ChangedBoundElement == state)
                        {
                            cell.Column.BoundingShapeFromSource(cell.Adorner);
                            result = cell.Table;
                            // continue rather than break, so other selected cells are still
                            // processed in this call.
                            continue;
                        }
                        else if (SameResult.ChangedBoundChild == state)
                        {
                            cell.Column.BoundingShapeFromSource(cell.Adorner);

                            // ------------------
                            // Identifying the changed shape for its neighbour
                            // Besides the content shapes (because its complicated), getting the id.
                            // If a child changed therefore, all over children in coll get the same style.
                            // ------------------
                            foreach (var cellToValidate in cell.Column.Cells().AllItems())
                            {
                                // A sibling is restyled only when all four conditions hold: it
                                // does not share the source's underlying bounding shape, it owns
                                // its bounding shape, it sits at different coordinates, and its
                                // adorner is in the same state as the source's.
                                if (!cells1RowIdEqual(cell, cellToValidate) &&
                                    cellToValidate.Adorner.IsBoundingShapeOwner &&
                                    !cellToValidate.HasSameCoordinates(cell) && 
                                    cellToValidate.Adorner.SameState(cell.Adorner))
                                {
                                    cell.Column.BoundingShapeToTarget(cellToValidate.Adorner);
                                    // With conditional formatting the copied style can carry the
                                    // source's formatting, so each restyled shape has its text
                                    // rebuilt from that cell's own data-bound value.
                                    if (cell.Column.UseConditionalFormating)
                                    {
                                        cellToValidate.Column.BuildSummaryText(
                                            cellToValidate.Adorner.BoundingShape.UnderlyingShape, 
                                            cellToValidate.Adorner.Parent.DataBoundValue());
                                    }
                                }
                            }
                            // The source cell is excluded from the loop above, so its text is
                            // rebuilt here with its own value.
                            if (cell.Column.UseConditionalFormating)
                            {
                                cell.Column.BuildSummaryText(
                                    cell.Adorner.BoundingShape.UnderlyingShape, 
                                    cell.Adorner.Parent.DataBoundValue());
                            }
                        }
                    }
                    else if (shape.Value == PridaniaPptElementTags.GridCellContentGroup)
                    {
                        var cell = shape.Key.FindCellByShape();
                        /*
                         Only shape group should be possible to save
                         */
                        if (cell != null &&
                            cell.Adorner.ContentShapeGroup != null &&
                            cell.Adorner.ContentShapeGroup.Type == Microsoft.Office.Core.MsoShapeType.msoGroup)
                        {
                            // PowerPoint interop collections are 1-based, so index 1 is the first
                            // content shape and index 2 the second.
                            var group = cell.Adorner.ContentShapeGroup.GroupItems;
                            /*
                            Do the first
                            */
                            var content1 = group[1];

                            // The first content shape is always checked. ChangedBoundElement
                            // updates the column's stored style and marks the table as the result.
                            var state = cell.Column.HasValidContent1ShapePropertyValues(cell.Adorner);
                            if (SameResult.ChangedBoundElement == state)
                            {
                                cell.Column.ContentShape1FromSource(cell.Adorner);
                                result = cell.Table;
                            }
                            else if (SameResult.ChangedBoundChild == state)
                            {
                                cell.Column.ContentShape1FromSource(cell.Adorner);
                                foreach (var cellToValidate in cell.Column.Cells().AllItems())
                                {
                                    // The same four sibling conditions as for bounding shapes,
                                    // except that the identity check compares the first grouped
                                    // content shape.
                                    if (!cellsContent1IdEqual(cell, cellToValidate) &&
                                        cellToValidate.Adorner.IsBoundingShapeOwner &&
                                        !cellToValidate.HasSameCoordinates(cell) &&
                                        cellToValidate.Adorner.SameState(cell.Adorner))
                                    {
                                        cell.Column.ContentShape1ToTarget(cellToValidate.Adorner);
                                    }
                                }
                            }
                            // The second content shape is only checked when the group holds at
                            // least two items.
                            if (group.Count >= 2)
                            {
                                /*
                                 Do the second
                                 */
                                state = cell.Column.HasValidContent2ShapePropertyValues(cell.Adorner);
                                if (SameResult.ChangedBoundElement == state)
                                {
                                    cell.Column.ContentShape2FromSource(cell.Adorner);
                                    result = cell.Table;
                                }
                                else if (SameResult.ChangedBoundChild == state)
                                {
                                    cell.Column.ContentShape2FromSource(cell.Adorner);
                                    foreach (var cellToValidate in cell.Column.Cells().AllItems())
                                    {
                                        if (!cellsContent2IdEqual(cell, cellToValidate) &&
                                            cellToValidate.Adorner.IsBoundingShapeOwner &&
                                            !cellToValidate.HasSameCoordinates(cell) &&
                                            cellToValidate.Adorner.SameState(cell.Adorner))
                                        {
                                            cell.Column.ContentShape2ToTarget(cellToValidate.Adorner);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else if (shape.Value == PridaniaPptElementTags.GridCellContent1)
                    {
                        var cell = shape.Key.FindCellByShape();
                        // The state is null when no cell is found, so both branches are skipped.
                        var state = cell?.Column.HasValidContent1ShapePropertyValues(cell.Adorner);
                        if (cell != null && SameResult.ChangedBoundElement == state)
                        {
                            cell.Column.ContentShape1FromSource(cell.Adorner);
                            result = cell.Table;
                        }
                        else if (cell != null && SameResult.ChangedBoundChild == state)
                        {
                            cell.Column.ContentShape1FromSource(cell.Adorner);
                            foreach (var cellToValidate in cell.Column.Cells().AllItems())
                            {
                                if (!cellsContent1IdEqual(cell, cellToValidate) &&
                                    cellToValidate.Adorner.IsBoundingShapeOwner &&
                                    !cellToValidate.HasSameCoordinates(cell) &&
                                    cellToValidate.Adorner.SameState(cell.Adorner))
                                {
                                    cell.Column.ContentShape1ToTarget(cellToValidate.Adorner);
                                }
                            }
                        }
                    }
                    else if (shape.Value == PridaniaPptElementTags.GridCellContent2)
                    {
                        var cell = shape.Key.FindCellByShape();
                        // Same pattern as the first content shape, for the second one.
                        var state = cell?.Column.HasValidContent2ShapePropertyValues(cell.Adorner);

                        if (cell != null && SameResult.ChangedBoundElement == state)
                        {
                            cell.Column.ContentShape2FromSource(cell.Adorner);
                            result = cell.Table;
                        }
                        else if (cell != null && SameResult.ChangedBoundChild == state)
                        {
                            cell.Column.ContentShape2FromSource(cell.Adorner);
                            foreach (var cellToValidate in cell.Column.Cells().AllItems())
                            {
                                if (!cellsContent2IdEqual(cell, cellToValidate) &&
                                    cellToValidate.Adorner.IsBoundingShapeOwner &&
                                    !cellToValidate.HasSameCoordinates(cell) &&
                                    cellToValidate.Adorner.SameState(cell.Adorner))
                                {
                                    cell.Column.ContentShape2ToTarget(cellToValidate.Adorner);
                                }
                            }
                        }
                    }
                    else if (shape.Value != PridaniaPptElementTags.GridSeperator)
                    {
                        logger.Log(StringLookup.Get(-21805850), StringLookup.Get(-21806342), StringLookup.Get(-21807001));
                    }
                }
                else
                {
                    // Shapes that fail IsValid are logged and skipped.
                    logger.Log(StringLookup.Get(-21805874), StringLookup.Get(-21806342), StringLookup.Get(-21807001));
                }
            }
            // Logs only when at least one element-level change marked a table.
            if (result != null)
            {
                logger.Log(StringLookup.Get(-21805870), StringLookup.Get(-21806342), StringLookup.Get(-21807001));
            }
            return result;
        }
    }
    /// <summary>
    /// True only when both cells have a group content shape with at least one item and the first
    /// items compare equal with ==. Any missing adorner, non-group content or empty group gives
    /// false.
    /// </summary>
    private static bool cellsContent1IdEqual(Cell cell1, Cell cell2)
    {
        bool isEqual = false;
        if (cell1.Adorner?.ContentShapeGroup?.Type == Microsoft.Office.Core.MsoShapeType.msoGroup
                && cell2.Adorner?.ContentShapeGroup?.Type == Microsoft.Office.Core.MsoShapeType.msoGroup)
        {
            if (cell1.Adorner?.ContentShapeGroup.GroupItems.Count >= 1)
            {
                if (cell2.Adorner?.ContentShapeGroup.GroupItems.Count >= 1)
                {
                    isEqual = cell1.Adorner.ContentShapeGroup.GroupItems[1] == cell2.Adorner.ContentShapeGroup.GroupItems[1];
                }
            }
        }
        return isEqual;
    }
    /// <summary>
    /// Same as the first-item check but needs at least two items in each group and compares the
    /// second ones.
    /// </summary>
    private static bool cellsContent2IdEqual(Cell cell1, Cell cell2)
    {
        bool isEqual = false;
        if (cell1.Adorner?.ContentShapeGroup?.Type == Microsoft.Office.Core.MsoShapeType.msoGroup
                && cell2.Adorner?.ContentShapeGroup?.Type == Microsoft.Office.Core.MsoShapeType.msoGroup)
        {
            if (cell1.Adorner?.ContentShapeGroup.GroupItems.Count >= 2)
            {
                if (cell2.Adorner?.ContentShapeGroup.GroupItems.Count >= 2)
                {
                    isEqual = cell1.Adorner.ContentShapeGroup.GroupItems[2] == cell2.Adorner.ContentShapeGroup.GroupItems[2];
                }
            }
        }
        return isEqual;
    }
    /// <summary>
    /// Tells whether two cells share the same underlying bounding shape. A missing adorner or
    /// bounding shape on either cell gives false.
    /// </summary>
    private static bool cells1RowIdEqual(Cell cell1, Cell cell2)
    {
        bool isEqual = false;
        if (cell1.Adorner?.BoundingShape != null)
        {
            if (cell2.Adorner?.BoundingShape != null)
            {
                // Both operands are cast to object, so this is a reference comparison of the two
                // shape objects and no overloaded equality is used.
                isEqual = (object)cell1.Adorner.BoundingShape.UnderlyingShape == (object)cell2.Adorner.BoundingShape.UnderlyingShape;
            }
        }
        return isEqual;
    }
}
