/*
 * Validates a table-designer Table by running a fixed chain of twelve checks, each returning true
 * when some part of the table's adorner shapes fails. Validate stops at the first check that
 * returns true, so StateMessage names only the first failure found. Each failing check writes its
 * message to StateMessage and logs it through its own logger. After the chain finishes without
 * throwing, the local logger's entries are stored in PaintStateTrace. An exception in any check is
 * stored in StateMessage and counted as invalid.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Application = Microsoft.Office.Interop.PowerPoint.Application;
using Table = Pridania.Miriro.Ppt.Components.TableDesigner.Model.Table;
using Cell = Pridania.Miriro.Ppt.Components.TableDesigner.Model.Cell;
using System.Linq;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Analytics;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Model.Base;
using Pridania.Miriro.Ppt;
using Pridania.Miriro.Ppt.Base.UI;
using Pridania.Miriro.Ppt.Components.TableDesigner.Model;
using Pridania.Miriro.Ppt.Model;

static class TableValidation
{
    /// <summary>
    /// Returns true when the table is invalid and false only when all twelve checks pass.
    /// </summary>
    internal static bool Validate(this Table table)
    {
        bool result = false;

        table.ClearStateTraceMessage();

        using (var logger = PridaniaFactory
            .GetInstance<PridaniaPptServiceHost>()
            .LoggerCreateLocal(nameof(TableValidation), nameof(Validate)))
        {
            try
            {
                // Order decides the reported message: if both the column adorners and the summary
                // cells fail, StateMessage reads "Invalid fit box" and the summary checks never
                // run.
                result = HasInvalidBoxFigure(table);

                if (!result) result = HasInvalidFitBox(table);

                if (!result) result = HasInvalidMainColumnHeader(table);

                if (!result) result = HasInvalidFootNoteShape(table);

                if (!result) result = HasInvalidSeperatorColumnShape(table);

                if (!result) result = HasInvalidColumnCoordinates(table);

                if (!result) result = HasInvalidCoordinates(table);

                if (!result) result = HasInvalidSummaryShape(table);

                if (!result) result = HasInvalidContentShape(table);

                if (!result) result = HasInvalidSeperatorBoundingShape(table);

                if (!result) result = HasInvalidFinalShapes(table);

                if (!result) result = HasInvalidContentDescriptionShape(table);

                // Only reached when no check throws; after an exception PaintStateTrace is not
                // refreshed.
                table.PaintStateTrace = logger.Local.ToItemsString();
            }
            catch (System.Exception ex)
            {
                // Overwrites any message already set by an earlier check, and returning true means
                // a check that could not finish is treated the same as a failed one.
                table.StateMessage = ex.ToString();
                return true;
            }
        }

        return result;
    }

    private static bool HasInvalidBoxFigure(Table table)
    {
        string message = "Invalid box figure";

        using (var logger = PridaniaFactory
            .GetInstance<PridaniaPptServiceHost>()
            .Logger(
                nameof(TableValidation),
                nameof(HasInvalidBoxFigure)))
        {
            // Reads table.Adorner with no null guard; a null adorner throws, and Validate then
            // reports the exception as invalid.
            var unmatched = table.Adorner.HasInvalidCoordinates();

            if (unmatched)
            {
                table.StateMessage = message;
                logger.Log(message, nameof(TableValidation), nameof(HasInvalidBoxFigure));
            }

            return unmatched;
        }
    }

    private static bool HasInvalidFitBox(Table table)
    {
        string message = "Invalid fit box";

        using (var logger = PridaniaFactory
            .GetInstance<PridaniaPptServiceHost>()
            .Logger(
                nameof(TableValidation),
                nameof(HasInvalidFitBox)))
        {
            // Columns without an adorner pass because the null-conditional falls back to false.
            var unmatched = table.Columns
                .Any(c => c.Adorner?.HasInvalidCoordinates() ?? false);

            if (unmatched)
            {
                table.StateMessage = message;
                logger.Log(message, nameof(TableValidation), nameof(HasInvalidFitBox));
            }

            return unmatched;
        }
    }

    private static bool HasInvalidMainColumnHeader(Table table)
    {
        // The message is the method name itself, so StateMessage reads
        // "HasInvalidMainColumnHeader".
        string message = nameof(HasInvalidMainColumnHeader);

        using (var logger = PridaniaFactory
            .GetInstance<PridaniaPptServiceHost>()
            .Logger(
                nameof(TableValidation),
                nameof(HasInvalidMainColumnHeader)))
        {
            bool unmatched = false;

            // Stops at the first column whose header bounding shape does not compare as Matching;
            // with no columns the result stays false.
            foreach (var mainColumn in table.Columns.AllItems())
            {
                unmatched = table.HasValidColumnHeaderShapePropertyValues(mainColumn.Adorner.BoundingShape) 
                            != SameResult.Matching;

                if (unmatched) break;
            }

            if (unmatched)
            {
                table.StateMessage = message;
                logger.Log(message, nameof(TableValidation), nameof(HasInvalidMainColumnHeader));
            }

            return unmatched;
        }
    }

    private static bool HasInvalidSeperatorColumnShape(Table table)
    {
        var message = "Invalid separator column shape";
        Cell unmatchedCell = null;

        using (var logger = PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger(nameof(TableValidation), nameof(HasInvalidSeperatorColumnShape)))
        {
            bool invalid = false;

            // An empty cell collection skips the search and leaves the table valid for this check.
            if (table.Cells().Count > 0)
            {
                // Comparing with true makes cells without an adorner or without a separator count
                // as valid.
                unmatchedCell = table.Cells().FirstOrDefault(
                    cell => cell.Adorner?.Seperator?.HasInvalidCoordinates() == true);

                invalid = unmatchedCell != null;
            }

            if (invalid)
            {
                // Names the first failing cell by column then row index; for example, a failure in
                // column index 2, row index 0 gives "Invalid separator column shape: [2,0]".
                table.StateMessage = message + $": [{unmatchedCell.Column.Index},{unmatchedCell.Row.Index}]";
                logger.Log(message, nameof(TableValidation), nameof(HasInvalidSeperatorColumnShape));
            }

            return invalid;
        }
    }

    private static bool HasInvalidFootNoteShape(Table table)
    {
        var message = "Table footnote shape contains invalid values";

        using (var logger = PridaniaFactory
            .GetInstance<PridaniaPptServiceHost>()
            .Logger(
                nameof(TableValidation),
                nameof(HasInvalidFootNoteShape)))
        {
            // Tests the coordinates of every cell's adorner; cells without an adorner pass.
            var invalid = table.Cells()
                .Any(c => c.Adorner?.HasInvalidCoordinates() ?? false);

            if (invalid)
            {
                table.StateMessage = message;
                logger.Log(message, nameof(TableValidation), nameof(HasInvalidFootNoteShape));
            }

            return invalid;
        }
    }

    private static bool HasInvalidContentDescriptionShape(Table table)
    {
        var message = nameof(HasInvalidContentDescriptionShape);
        bool unmatched = false;

        using (var logger = PridaniaFactory
            .GetInstance<PridaniaPptServiceHost>()
            .Logger(
                nameof(TableValidation),
                nameof(HasInvalidContentDescriptionShape)))
        {
            // Runs only when final shapes are required and a list exists; each final shape is
            // compared against the table's separator property rules, the same comparison
            // HasInvalidSeperatorBoundingShape applies to cell separators.
            if (table.Final.Required && table.Final.Shapes != null)
            {
                foreach (var finalShape in table.Final.Shapes)
                {
                    unmatched = table.HasValidSeperatorShapePropertyValues(finalShape) != SameResult.Matching;
                    if (unmatched) break;
                }
            }

            if (unmatched)
            {
                table.StateMessage = message;
                logger.Log(message, nameof(TableValidation), nameof(HasInvalidContentDescriptionShape));
            }

            return unmatched;
        }
    }

    private static bool HasInvalidSummaryShape(Table table)
    {
        var message = nameof(HasInvalidSummaryShape);
        bool unmatched = false;

        using (var logger = PridaniaFactory
            .GetInstance<PridaniaPptServiceHost>()
            .Logger(
                nameof(TableValidation),
                nameof(HasInvalidSummaryShape)))
        {
            // A hidden summary is skipped entirely and reports valid.
            if (table.Summary.Visible)
            {
                foreach (var summaryMainColumn in table.Summary.Cells.AllItems())
                {
                    // Each summary cell is compared against the expected summary bounding
                    // properties of its own column, not a single table-wide rule.
                    unmatched = summaryMainColumn.Column
                                    .HasValidSummaryBoundingShapePropertyValues(summaryMainColumn.Adorner)
                                != SameResult.Matching;

                    if (unmatched) break;
                }
            }

            if (unmatched)
            {
                table.StateMessage = message;
                logger.Log(message, nameof(TableValidation), nameof(HasInvalidSummaryShape));
            }

            return unmatched;
        }
    }

    private static bool HasInvalidCoordinates(Table table)
    {
        string message = "Invalid table coordinates";

        using (var logger = PridaniaFactory
            .GetInstance<PridaniaPptServiceHost>()
            .Logger(
                nameof(TableValidation),
                nameof(HasInvalidCoordinates)))
        {
            var unmatched = false;

            // Only the summary bounding shape is compared here, so with the summary hidden this
            // check always passes.
            if (table.Summary.Visible)
            {
                unmatched = table.Summary.BoundingShapeHasValidPropertyValues() != SameResult.Matching;
            }

            if (unmatched)
            {
                table.StateMessage = message;
                logger.Log(message, nameof(TableValidation), nameof(HasInvalidCoordinates));
            }

            return unmatched;
        }
    }


    private static bool HasInvalidColumnCoordinates(Table table)
    {
        var message = "Invalid table column coordinates";

        using (var logger = PridaniaFactory
            .GetInstance<PridaniaPptServiceHost>()
            .Logger(
                nameof(TableValidation),
                nameof(HasInvalidColumnCoordinates)))
        {
            var unmatched = false;

            if (table.Summary.Visible)
            {
                // The summary's own adorner is checked first and the summary cells only when it
                // passes; a missing adorner in either place counts as valid.
                unmatched = table.Summary.Adorner?.HasInvalidCoordinates() ?? false;

                if (!unmatched)
                {
                    unmatched = table.Summary.Cells.Any(c => c.Adorner?.HasInvalidCoordinates() ?? false);
                }
            }

            if (unmatched)
            {
                table.StateMessage = message;
                logger.Log(message, nameof(TableValidation), nameof(HasInvalidColumnCoordinates));
            }

            return unmatched;
        }
    }


    private static bool HasInvalidFinalShapes(Table table)
    {
        var message = "Invalid final shapes";

        using (var logger = PridaniaFactory
            .GetInstance<PridaniaPptServiceHost>()
            .Logger(
                nameof(TableValidation),
                nameof(HasInvalidFinalShapes)))
        {
            var unmatched = false;

            // A null Shapes list gives false through the fallback, but each shape inside a present
            // list is dereferenced without a guard.
            if (table.Final.Required)
                unmatched = table.Final.Shapes?.Any(s => s.HasInvalidCoordinates()) ?? false;

            if (unmatched)
            {
                table.StateMessage = message;
                logger.Log(message, nameof(TableValidation), nameof(HasInvalidFinalShapes));
            }

            return unmatched;
        }
    }


    private static bool HasInvalidContentShape(Table table)
    {
        string message = nameof(HasInvalidContentShape);

        using (var logger = PridaniaFactory
            .GetInstance<PridaniaPptServiceHost>()
            .Logger(nameof(TableValidation), nameof(HasInvalidContentShape)))
        {
            bool unmatched = false;

            // Content columns compare their content shapes; other columns compare the bounding
            // shape only when it wraps an actual PowerPoint shape.
            foreach (var cell in table.Cells().AllItems())
            {
                if (cell.Column.IsContentColumn)
                {
                    var cgShape = cell.Adorner.ContentShapeGroup;

                    // For a PowerPoint group, the first content shape is always compared and the
                    // second only when the group has more than one item: two items run both
                    // comparisons, one item runs only Content1. A non-group shape runs only
                    // Content1.
                    if (cgShape.Type == MsoShapeType.msoGroup)
                    {
                        unmatched = cell.Column.HasValidContent1ShapePropertyValues(cell.Adorner)
                                    != SameResult.Matching;
                        if (!unmatched && cgShape.GroupItems.Count > 1)
                        {
                            unmatched = cell.Column.HasValidContent2ShapePropertyValues(cell.Adorner)
                                        != SameResult.Matching;
                        }
                    }
                    else
                    {
                        unmatched = cell.Column.HasValidContent1ShapePropertyValues(cell.Adorner)
                                    != SameResult.Matching;
                    }
                }
                else
                {
                    // Cells whose bounding shape has no underlying shape are skipped; unmatched is
                    // still false here, since any earlier true already ended the loop.
                    if (cell.Adorner.BoundingShape.UnderlyingShape != null)
                    {
                        unmatched = cell.Column.HasValidBoundingShapePropertyValues(cell.Adorner)
                                    != SameResult.Matching;
                    }
                }

                // Stops at the first failing cell so later cells cannot reset unmatched to false.
                if (unmatched)
                {
                    break;
                }
            }

            if (unmatched)
            {
                table.StateMessage = message;
                logger.Log(message, nameof(TableValidation), nameof(HasInvalidContentShape));
            }

            return unmatched;
        }
    }

    private static bool HasInvalidSeperatorBoundingShape(Table table)
    {
        string message = "Invalid column bounding shape properties";
        bool unmatched = false;

        using (var logger = PridaniaFactory
            .GetInstance<PridaniaPptServiceHost>()
            .Logger(
                nameof(TableValidation),
                nameof(HasInvalidSeperatorBoundingShape)))
        {
            foreach (var cell in table.Cells().AllItems())
            {
                // Cells without a separator are skipped; only present separators are compared
                // against the table's separator property rules.
                if (cell.Adorner.Seperator != null 
                    && table.HasValidSeperatorShapePropertyValues(cell.Adorner.Seperator) != SameResult.Matching)
                {
                    unmatched = true;
                    break;
                }
            }

            if (unmatched)
            {
                table.StateMessage = message;
                logger.Log(message, nameof(TableValidation), nameof(HasInvalidSeperatorBoundingShape));
            }

            return unmatched;
        }
    }
}
