/*
 * Places a data-bound table on a PowerPoint slide through three COM-callable entry points. One
 * builds a blank table with the host's default layout, one rebuilds an editable table from a
 * library design, and one renders a finished table from a design. Each entry point runs
 * CheckPreconditions on the calling thread, then packs its steps into an Action executed by
 * InvokerService, reporting progress through a CallbackCaller built from the caller's callback
 * object. The design-based paths reload the library's table layouts, look up the design by ID and
 * keep its backing presentation open while converting it. They then create the table and map data
 * headers onto layout columns in three passes of AddMissingColumns. New slides are inserted by
 * CreateSlideToWork right after the current selection or active slide.
 */
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Contracts;
using Pridania.Miriro.Common.Contribution.Models;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Utils;
using Pridania.Miriro.Ppt.Base.Panes;
using Pridania.Miriro.Ppt.Base.Service;
using Pridania.Miriro.Ppt.Model;
using Pridania.Miriro.Ppt.Components.TableDesigner.Panes;
using System;
using System.Collections.Generic;
using System.Linq;
using Pridania.Miriro.Common.Exceptions;
using Pridania.Miriro.Common.Infrastructure;
using Pridania.Miriro.Common.Model;
using Pridania.Miriro.Common.Model.Library;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Ppt.Components.TableDesigner.Converter;
using Pridania.Miriro.Ppt.Components.TableDesigner.Model;
using Pridania.Miriro.Common.Data;
using Pridania.Miriro.Common.Logging;
using Pridania.Miriro.Common.Service;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Service
{
    /// <summary>
    /// Exposes the public methods to COM clients through an automatically generated dual class
    /// interface, so public members added to this class also become part of that COM surface.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ClassInterface(
        System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    public class TableDesignerService : IPridaniaTableDesignerService
    {
        /// <summary>
        /// Inserts a blank-layout slide and adds a table there using the host's TableDefaultLayout
        /// and default design, bound to dataResult with origin passed to the TableDataProvider. It
        /// then shows the selected-table pane with its columns section expanded, selects the
        /// table's bounding shape and records an undo entry.
        /// </summary>
        public void CreateNewGrid(DataResult2 dataResult, object callback, string origin)
        {
            // Runs before the work is handed to InvokerService, so a failed check stops the call
            // before any presentation or slide is touched.
            this.CheckPreconditions();

            Action work = () =>
            {
                // CallbackCaller wraps the opaque callback object; every Report call below sends a
                // progress message through it.
                CallbackCaller caller = new CallbackCaller(callback);
                var app = PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>();
                var presentationService = PridaniaFactory.GetInstance<PresentationService>();
                // With no presentation open, one is added so that ActivePresentation on the next
                // step has something to return.
                if (!presentationService.HasActivePresentation)
                {
                    caller.Report("No active presentation. Forcing new presentation ..");
                    app.Presentations.Add();
                }

                var presentation = presentationService.ActivePresentation;
                var slide = this.CreateSlideToWork(presentation.Slides, Microsoft.Office.Interop.PowerPoint.PpSlideLayout.ppLayoutBlank);
                // Placement is given in centimetres and converted to points: 0.7 cm from the left,
                // 2 cm from the top, 1 cm wide and 12.6 cm tall.
                var left = FloatExtensions.CentimeterToPoints(0.7f);
                var top = FloatExtensions.CentimeterToPoints(2);
                var width = FloatExtensions.CentimeterToPoints(1);
                var height = FloatExtensions.CentimeterToPoints(12.6f);

                TableSlideRenderer renderer = new TableSlideRenderer();
                caller.Report("Table shapes deleted.");
                caller.Report("Preparing theme and layout ..");

                var taskPane = PridaniaFactory.GetInstance<TaskPaneService>()
                    .Pane<SelectedTablePane2>(active: true);
                taskPane.Pane.Visible = true;
                caller.Report("Adding table ..");
                // The new table gets the slide's ID, the placement above and the host's default
                // layout; its design and data provider are attached on the following lines.
                var table = renderer.AddNewTable(slide.SlideID, left, top, width, height, PridaniaFactory.GetInstance<PridaniaPptServiceHost>().TableDefaultLayout);
                table.LoadDefaultDesign();
                table.SetDataProvider(new TableDataProvider(dataResult, origin));
                (taskPane.Pane.Control as SelectedTablePane2).UpdateColumnsSection();
                (taskPane.Pane.Control as SelectedTablePane2).ExpandColumnsSection();

                // The window's pane is activated before the slide and the table's bounding shape
                // are selected, so the new table ends up as the current selection.
                ApplicationExtensions.ActiveWindow(app, true).ActivatePane2();
                slide.Select();

                table.Adorner.BoundingShape.Select();

                caller.Report("Prepare undo log for the add ..");
                // The undo entry is labelled "Table Designer", and the application is then brought
                // forward with the same message.
                app.NewUndoEntryLog("Table Designer");
                app.ForceActivateApplication(message: "Table Designer");
            };
            // All the slide and table work above runs only through this invocation, not directly
            // in the method body.
            PridaniaFactory.GetInstance<InvokerService>().Invoke(work);
        }

        /// <summary>
        /// Builds an editable table from the library design whose ID is templateId. It always works
        /// on a newly inserted slide with its shapes cleared. It assigns the host's default design,
        /// passes origin to the data provider, notifies the TableObserver of a model change, and
        /// configures the pane from the design.
        /// </summary>
        public void EditGrid(DataResult2 dataResult, object callback, string templateId, string origin)
        {
            this.CheckPreconditions();

            Action work = () =>
            {
                CallbackCaller caller = new CallbackCaller(callback);

                caller.Report("Searching layout ..");
                PridaniaPptServiceHost host = PridaniaFactory.GetInstance<PridaniaPptServiceHost>();

                // The table layouts of every library instance are reloaded ahead of the ID lookup
                // below.
                foreach (LibraryInstance instance in PridaniaFactory.GetInstance<PridaniaPptServiceHost>().LibraryHost.Instances)
                {
                    var loader = new LibraryLoader();
                    loader.Reload(instance.TableLayouts);
                }

                // An unknown templateId throws ArgumentOutOfRangeException; if several designs
                // share the ID, the first one in TableLayouts is used.
                LibraryItemTableDesign design = host.LibraryHost.TableLayouts.FirstOrDefault(e => e.ID == templateId)
                    ?? throw new ArgumentOutOfRangeException(nameof(templateId), "No design with given guid found.");

                // The design's backing presentation stays open for the whole block, because
                // ConvertToLegacy reads from it, and it is disposed when the block ends, also on
                // an exception.
                using (PresentationWrapper designPresentation = PresentationWrapper.Open(design.BackPptFile()))
                {
                    var ppt = PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>();
                    var presentationService = PridaniaFactory.GetInstance<PresentationService>();
                    if (!presentationService.HasActivePresentation)
                    {
                        caller.Report("No active presentation. Forcing new presentation ..");
                        ppt.Presentations.Add();
                    }

                    var presentation = presentationService.ActivePresentation;
                    // The new slide uses the design's SlideLayout, with the blank layout as the
                    // second layout argument.
                    var slide = this.CreateSlideToWork(presentation.Slides, design.SlideLayout, Microsoft.Office.Interop.PowerPoint.PpSlideLayout.ppLayoutBlank);
                    slide.Shapes.SafeClear();

                    // Design values replace the defaults only when positive; for example,
                    // design.Left = 0 falls back to 0.7 cm, while design.Left = 50 is used as 50
                    // points. Width is always 1 cm regardless of the design.
                    float left = design.Left > 0 ? design.Left : FloatExtensions.CentimeterToPoints(0.7f);
                    float top = design.Top > 0 ? design.Top : FloatExtensions.CentimeterToPoints(2);
                    float width = FloatExtensions.CentimeterToPoints(1);
                    float height = design.Height > 0 ? design.Height : FloatExtensions.CentimeterToPoints(12.6f);
                    TableSlideRenderer renderer = new TableSlideRenderer();
                    caller.Report("Preparing theme and layout ..");

                    // The library design and its opened presentation are converted into the
                    // PridaniaPptTableLayout that CreateTableWithLayout expects.
                    PridaniaPptTableLayout layout = LibraryItemTableDesignConverter.ConvertToLegacy(design, designPresentation);
                    IndexedTable tableShape = renderer.CreateTableWithLayout(slide.SlideID, left, top, width, height, layout, presentation, true);

                    tableShape.GetTable().Design = host.TableDefaultLayout;
                    tableShape.GetTable().SetDataProvider(new TableDataProvider(dataResult, origin));

                    // Matches data headers to the layout's columns and adds a column for each
                    // match; see the overload that takes the table shape.
                    this.AddMissingColumns(dataResult, tableShape, caller, renderer, slide);

                    caller.Report("Setting data ..");
                    // The table is handed to the renderer first, and then the TableObserver is
                    // told that its model changed.
                    renderer.AddExistingTable(tableShape.GetTable());
                    PridaniaFactory.GetInstance<TableObserver>().DetectChanges(TableChangeRequest.ModelChanged, tableShape.GetTable());

                    caller.Report("Shape added to the active slide ..");
                    var window = ApplicationExtensions.ActiveWindow(ppt, true);
                    // A missing window is tolerated here; the pane is activated only when a window
                    // exists.
                    if (window == null)
                    {
                        // do nothing
                    }
                    else
                    {
                        window.ActivatePane2();
                    }

                    slide.Select();

                    // The pane is configured from the design before it is made visible.
                    var pane = PridaniaFactory.GetInstance<TaskPaneService>()
                        .Pane<SelectedTablePane2>(active: true);
                    (pane.Pane.Control as SelectedTablePane2).SetupLayout(design);
                    pane.Pane.Visible = true;
                    (pane.Pane.Control as SelectedTablePane2).ExpandColumnsSection();

                    tableShape.GetTable().Adorner.BoundingShape.Select();
                    caller.Report("Prepare undo log for the add ..");
                    ppt.NewUndoEntryLog("Table Designer Edit");
                    ppt.ActivateApplication(message: "Table Designer Edit");
                }
            };
            PridaniaFactory.GetInstance<InvokerService>().Invoke(work);
        }

        /// <summary>
        /// Renders a table from the design templateId. With startOnNewSlide false it draws on the
        /// active slide without clearing it; with true it inserts a slide and clears its shapes.
        /// The data provider gets an empty origin. After rendering, the pane is hidden, and a
        /// PridaniaException is thrown if the refresh reported issues.
        /// </summary>
        public void RenderGrid(DataResult2 dataResult, object callback, string templateId, bool startOnNewSlide = false)
        {
            this.CheckPreconditions();

            Action work = () =>
            {
                CallbackCaller caller = new CallbackCaller(callback);

                PridaniaPptServiceHost host = PridaniaFactory.GetInstance<PridaniaPptServiceHost>();

                foreach (LibraryInstance instance in host.LibraryHost.Instances)
                {
                    var loader = new LibraryLoader();
                    loader.Reload(instance.TableLayouts);
                }

                LibraryItemTableDesign design = host.LibraryHost.TableLayouts.FirstOrDefault(e => e.ID == templateId)
                    ?? throw new ArgumentOutOfRangeException(nameof(templateId), "No design with given guid found.");

                using (PresentationWrapper designPresentation = PresentationWrapper.Open(design.BackPptFile()))
                {
                    var ppt = PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>();
                    var presentationService = PridaniaFactory.GetInstance<PresentationService>();
                    if (!presentationService.HasActivePresentation)
                    {
                        caller.Report("No active presentation. Forcing new presentation ..");
                        ppt.Presentations.Add();
                    }

                    var presentation = presentationService.ActivePresentation;
                    // Only the new-slide path goes through CreateSlideToWork; otherwise the active
                    // slide is reused as it is.
                    var slide = startOnNewSlide
                        ? this.CreateSlideToWork(presentation.Slides, design.SlideLayout, Microsoft.Office.Interop.PowerPoint.PpSlideLayout.ppLayoutBlank)
                        : ppt.ActiveSlide();

                    ApplicationExtensions.ActiveWindow(ppt, true).ActivatePane2();
                    slide.Select();

                    float left = design.Left > 0 ? design.Left : FloatExtensions.CentimeterToPoints(0.7f);
                    if (startOnNewSlide)
                    {
                        slide.Shapes.SafeClear();
                    }
                    PridaniaPptTableLayout layout = LibraryItemTableDesignConverter.ConvertToLegacy(design, designPresentation);
                    float top = design.Top > 0 ? design.Top : FloatExtensions.CentimeterToPoints(2);
                    float width = FloatExtensions.CentimeterToPoints(1);
                    float height = design.Height > 0 ? design.Height : FloatExtensions.CentimeterToPoints(12.6f);
                    TableSlideRenderer renderer = new TableSlideRenderer();
                    // Unlike EditGrid, the last argument to CreateTableWithLayout is false here.
                    IndexedTable tableShape = renderer.CreateTableWithLayout(slide.SlideID, left, top, width, height, layout, PridaniaFactory.GetInstance<PresentationService>().ActivePresentation, false);
                    var dataProvider = new TableDataProvider(dataResult, string.Empty);
                    tableShape.GetTable().SetDataProvider(dataProvider);
                    this.AddMissingColumns(dataResult, tableShape, caller, renderer, slide);

                    caller.Report("Shape added to the active slide ..");
                    renderer.AddExistingTable(tableShape.GetTable());

                    // Summary.Visible is read before change detection is switched off and written
                    // back unchanged afterwards; wasEnabled keeps the host's previous flag so the
                    // finally block can restore it.
                    bool wasSummaryVisible = tableShape.GetTable().Summary.Visible;

                    caller.Report("Apply summary visibility ..");
                    bool wasEnabled = PridaniaFactory.GetInstance<PridaniaPptServiceHost>().DetectChangesEnabled;
                    PridaniaFactory.GetInstance<PridaniaPptServiceHost>().DetectChangesEnabled = false;
                    tableShape.GetTable().Summary.Visible = wasSummaryVisible;

                    bool hasErrors = false;
                    try
                    {
                        // RefreshTableSlides returning false marks hasErrors, but the resulting
                        // exception is raised only after the undo entry is recorded and the pane
                        // is hidden.
                        hasErrors = !new TableSlideRenderer().RefreshTableSlides(tableShape.GetTable(), caller);
                    }
                    catch (Exception exception)
                    {
                        // On an exception, the table is removed from TableService and disposed,
                        // the last selection is cleared, template design mode is ended, a new undo
                        // entry is started and every selected-table pane is hidden.
                        var tableService = PridaniaFactory.GetInstance<TableService>();
                        var table = tableShape.GetTable();
                        if (table != null)
                        {
                            tableService.Tables.RemoveDispose(table, false);
                            table.Dispose();
                            PridaniaFactory.GetInstance<TableObserver>().ClearLastSelection();
                            tableService.DeactivateTemplateDesignMode();

                            ppt.StartNewUndoEntry();
                            PridaniaFactory.GetInstance<TaskPaneService>()
                                .ExecuteForPanesOfType<SelectedTablePane2>(p => Execute.Call(() => p.Visible = false));
                            if (startOnNewSlide)
                            {
                                // The slide is deleted only when this call created it, so a
                                // pre-existing active slide is left in place.
                                slide.Delete();
                            }
                        }

                        // The exception is logged to the UI and not rethrown, so hasErrors stays
                        // false and the method continues to the undo entry.
                        PridaniaFactory.GetInstance<ILogger>().LogExceptionUI(exception);
                    }
                    finally
                    {
                        // Restores the host's change-detection flag whether the refresh succeeded,
                        // returned false or threw.
                        PridaniaFactory.GetInstance<PridaniaPptServiceHost>().DetectChangesEnabled = wasEnabled;
                    }

                    caller.Report("Prepare undo log for the add ..");
                    ppt.NewUndoEntryLog("Table Designer");
                    ppt.ActivateApplication(message: "Table Designer");

                    caller.Report("Shape added to the active slide ..");
                    // Here the pane is hidden at the end, whereas the other two entry points leave
                    // it visible.
                    var pane = PridaniaFactory.GetInstance<TaskPaneService>().Pane<SelectedTablePane2>(active: true);
                    if (pane != null)
                    {
                        pane.Pane.Visible = false;
                    }

                    if (hasErrors)
                    {
                        throw new PridaniaException("Table created with some issues / warnings");
                    }
                }
            };
            PridaniaFactory.GetInstance<InvokerService>().Invoke(work);
        }

        /// <summary>
        /// Runs one matching pass. Slot i of layoutMapping belongs to the i-th entry of layoutCols,
        /// so both must enumerate in the same order. Columns already present in a slot keep their
        /// match. For each still-unmatched column, the first header not yet used in any slot that
        /// satisfies compare is stored in that column's slot.
        /// </summary>
        private void AddMissingColumns(
            DataResult2 dataResult, 
            Tuple<DataHeader, PridaniaPptTableLayoutColumn>[] layoutMapping, 
            IEnumerable<PridaniaPptTableLayoutColumn> layoutCols, 
            Func<DataHeader, PridaniaPptTableLayoutColumn, bool> compare)
        {
            var usedHeaders = layoutMapping.Where(e => e?.Item1 != null).Select(e => e.Item1).ToArray();
            var usedColumns = layoutMapping.Where(e => e?.Item2 != null).Select(e => e.Item2).ToArray();

            foreach (var item in layoutCols.Select((o, i) => new { Value = o, Index = i }))
            {
                if (!usedColumns.Contains(item.Value))
                {
                    var header = dataResult.Headers.Except(usedHeaders)
                        .FirstOrDefault(e => compare(e, item.Value));
                    if (header != null)
                    {
                        layoutMapping[item.Index] = new Tuple<DataHeader, PridaniaPptTableLayoutColumn>(header, item.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Sizes the mapping to the layout's column count and runs three passes from strictest to
        /// loosest. The first requires the header's DisplayValue to equal the column name after
        /// RemoveNewLine and the Excel columns to agree, the second matches on the name alone, and
        /// the third on the Excel column alone. For example, a header "Sales" in column C against a
        /// layout column "Sales" in column D fails the first pass and is matched in the second.
        /// </summary>
        private void AddMissingColumns(
            DataResult2 dataResult,
            IndexedTable tableShape,
            CallbackCaller caller,
            TableSlideRenderer renderer,
            Microsoft.Office.Interop.PowerPoint.Slide slide)
        {
            Tuple<DataHeader, PridaniaPptTableLayoutColumn>[] layoutMapping;
            var tableLayoutCols = tableShape.GetTable().Layout.Columns;
            var tableLayoutColumnCount = tableLayoutCols.Count();
            layoutMapping = new Tuple<DataHeader, PridaniaPptTableLayoutColumn>[tableLayoutColumnCount];
            AddMissingColumns(dataResult, layoutMapping, tableLayoutCols,
                (e, j) => e.DisplayValue == j.Name.RemoveNewLine() && (e.ExcelColumn == j.ExcelColumn));
            AddMissingColumns(dataResult, layoutMapping, tableLayoutCols,
                (e, j) => e.DisplayValue == j.Name.RemoveNewLine());
            AddMissingColumns(dataResult, layoutMapping, tableLayoutCols,
                (e, j) => e.ExcelColumn == j.ExcelColumn);

            // The counter advances for every slot, matched or not. With five layout columns and
            // slot 3 unmatched, progress reads 1/5, 2/5, 4/5, 5/5.
            var counter = 1;
            foreach (Tuple<DataHeader, PridaniaPptTableLayoutColumn> item in layoutMapping)
            {
                if (item?.Item1 != null)
                {
                    caller.Report("Applying column {0}/{1} ..", counter, tableLayoutColumnCount);
                    // Columns are added in layout order, each with its matched header and layout
                    // column.
                    renderer.AddColumn(tableShape.GetTable(), slide.SlideID, item.Item1, item.Item2);
                }
                counter++;
            }
        }

        /// <summary>
        /// The two-argument overload passes one layout to Slides.Add, and the next overload passes
        /// both layouts; both delegate the choice of position to the function-based overload.
        /// </summary>
        private Microsoft.Office.Interop.PowerPoint.Slide CreateSlideToWork(
            Microsoft.Office.Interop.PowerPoint.Slides slides,
            Microsoft.Office.Interop.PowerPoint.PpSlideLayout layout)
        {
            return CreateSlideToWork(slides, layout, (index) => slides.Add(index, layout));
        }

        private Microsoft.Office.Interop.PowerPoint.Slide CreateSlideToWork(
            Microsoft.Office.Interop.PowerPoint.Slides slides,
            Microsoft.Office.Interop.PowerPoint.PpSlideLayout layout,
            Microsoft.Office.Interop.PowerPoint.PpSlideLayout layout2)
        {
            return CreateSlideToWork(slides, layout, (index) => slides.Add(index, layout, layout2));
        }

        /// <summary>
        /// The new slide goes directly after the reference slide. That is the last slide of a valid
        /// slide-range selection, for example slides 2–4 selected gives index 5, or otherwise the
        /// active slide. With no reference slide, slides.Add(layout) is called instead of
        /// addSlideFunc, so a second layout is not passed on.
        /// </summary>
        private Microsoft.Office.Interop.PowerPoint.Slide CreateSlideToWork(
            Microsoft.Office.Interop.PowerPoint.Slides slides,
            Microsoft.Office.Interop.PowerPoint.PpSlideLayout layout,
            Func<int, Microsoft.Office.Interop.PowerPoint.Slide> addSlideFunc)
        {
            Microsoft.Office.Interop.PowerPoint.Slide slide = null;
            var selectionService = PridaniaFactory.GetInstance<SelectionService>();
            var app = PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>();
            var currentSlide = selectionService.IsValidSlidesSelection
                ? app.ActiveWindow.Selection.SlideRange.ToEnumerable<Microsoft.Office.Interop.PowerPoint.Slide>().LastOrDefault()
                : app.ActiveSlide();
            if (currentSlide != null)
            {
                var currentIndex = currentSlide.SlideIndex;
                slide = addSlideFunc(currentIndex + 1);
            }
            else
            {
                slide = slides.Add(layout);
            }

            return slide;
        }

        /// <summary>
        /// The add-in must be loaded, and TableService must hold no tables; a single open table is
        /// enough to block every entry point.
        /// </summary>
        private void CheckPreconditions()
        {
            if (!ThisAddIn.Loaded)
            {
                throw new PridaniaException("Table designer not available. Please restart PowerPoint.");
            }
            if (PridaniaFactory.GetInstance<TableService>().Tables.Count > 0)
            {
                throw new PridaniaException(@"Please close all other open tables first.");
            }
        }
    }
}
