/*
 * Keeps PowerPoint shapes that carry grid tags in step with their table models. The constructor
 * attaches handlers for the tick, selection, undo/redo, presentation-close and table-model events,
 * and each handler reaches DetectChanges with a request kind. DetectChanges repaints through
 * TablePainting2 while holding syncRoot. Between calls it keeps the last selection of tagged
 * shapes, so a later selection change can still repaint a table the user has just left. Suspend
 * opens a disposable scope, and while any scope is open DetectChanges does nothing; Dispose
 * detaches the handlers from the services that still exist.
 */
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Analytics;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Common.Model;
using Pridania.Miriro.Ppt.Base.Panes;
using Pridania.Miriro.Ppt.Base.Service;
using Pridania.Miriro.Ppt.Components.TableDesigner.Model;
using Pridania.Miriro.Ppt.Components.TableDesigner.Panes;
using Pridania.Miriro.Ppt.Model;
using Microsoft.Office.Interop.PowerPoint;
using Column = Pridania.Miriro.Ppt.Components.TableDesigner.Model.Column;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Service
{
    public class TableObserver : IDisposable
    {
        /// <summary>
        /// Scope object returned by Suspend: construction raises the parent's suspend counter and
        /// Dispose lowers it, so a using block silences change detection for its duration and
        /// nested scopes stack.
        /// </summary>
        public class TableObserverSuspend : IDisposable
        {
            private TableObserver parent;

            /// <summary>
            /// Throws ArgumentNullException for a null parent before touching the counter, so a
            /// failed construction never leaves the counter raised.
            /// </summary>
            public TableObserverSuspend( TableObserver parent )
            {
                if(parent == null)
                {
                    throw new ArgumentNullException( nameof( parent ) );
                }

                Parent = parent;
                Parent.SuspendCounterAdd();
            }

            public TableObserver Parent { get => parent; private set => parent = value; }

            public void Dispose()
            {
                // Parent is cleared after the decrement, so a second Dispose on the same scope is
                // a no-op and cannot lower the counter twice.
                Parent?.SuspendCounterSubstract();
                Parent = null;
            }
        }

        /// <summary>
        /// Number of open TableObserverSuspend scopes; DetectChanges only works while this is 0,
        /// and it is changed only under syncRoot.
        /// </summary>
        private int suspendCounter = 0;
        /// <summary>
        /// Shape/tag pairs from the most recent selection that DetectChanges handled;
        /// SetLastSelection replaces a null with an empty array, so after construction this is
        /// never null.
        /// </summary>
        private KeyValuePair<Shape, string>[] lastSelection;
        /// <summary>
        /// Shared by the suspend counter and DetectChanges, so suspension and painting never
        /// interleave; exposed through SyncRoot for callers that need the same lock.
        /// </summary>
        private object syncRoot = new object();
        /// <summary>
        /// Gates PaintTick only; selection, undo/redo and model events still reach DetectChanges
        /// when this is false.
        /// </summary>
        private bool timerDetectionEnabled = true;

        /// <summary>
        /// Starts with an empty remembered selection, so the Length checks in DetectChanges work
        /// before any selection event arrives.
        /// </summary>
        public TableObserver()
        {
            SetLastSelection( new KeyValuePair<Shape, string>[ 0 ] );

            // Registers PaintTick with the tick service; Dispose removes it through
            // TickService.Remove.
            PridaniaFactory.GetInstance<TickService>().Add( PaintTick );
            PridaniaFactory.GetInstance<PresentationService>().PresentationCloseFinal += OnPresentationCloseFinal;
            PridaniaFactory.GetInstance<SelectionService>().SelectionChanged += OnPresentationWindowSelectionChanged;
            PridaniaFactory.GetInstance<UndoRedoService>().UndoRedoChanged += OnUndoRedoChanged;
            PridaniaFactory.GetInstance<TableService>().Events.ModelChangedColumnAdded += OnModelChangedColumnAdded;
            PridaniaFactory.GetInstance<TableService>().Events.ModelChangedColumnDeleted += OnModelChangedColumnDeleted;
            PridaniaFactory.GetInstance<TableService>().Events.ModelChangedColumnWidthChanged += OnModelChangedColumnWidthChanged;
            PridaniaFactory.GetInstance<TableService>().Events.ModelChangedCellSorterChanged += OnModelChangedCellSorterChanged;
            PridaniaFactory.GetInstance<TableService>().Events.TableSummaryChanged += OnModelChangedSummaryVisibility;
            PridaniaFactory.GetInstance<TableService>().Events.TableShowFinalSeperatorChanged += OnModelChangedFinalSeperatorVisibility;
            PridaniaFactory.GetInstance<TableService>().Events.ModelChangedCellSorterDirectionChanged += OnModelChangedCellSorterDirectionChanged;
            PridaniaFactory.GetInstance<TableService>().Events.ModelChangedCellSorterModeChanged += OnModelChangedCellSorterModeChanged;
            PridaniaFactory.GetInstance<TableService>().Events.ModelChangedColumnSumModeChanged += OnModelChangedColumnSumModeChanged;
            PridaniaFactory.GetInstance<TableService>().Events.ModelChangedColumnResetAllWidths += OnModelChangedColumnResetAllWidths;
            PridaniaFactory.GetInstance<TableService>().Events.TableStateChanged += OnTableStateChanged;
            PridaniaFactory.GetInstance<TableService>().Events.TableDataProviderChanged += OnTableDataProviderChanged;
            PridaniaFactory.GetInstance<TableService>().Events.TableMarginChanged += OnTableMarginChanged;
            // A delayed left mouse-up runs the same path as a timer tick, through
            // OnModelDesignChanged.
            PridaniaFactory.GetInstance<TableService>().LeftMouseUpDelayed += OnModelDesignChanged;
        }

        /// <summary>
        /// Tag names that mark a shape as part of a grid; GetCurrentSelection looks up each
        /// selected shape's tags against this list and keeps only shapes that match.
        /// </summary>
        public static string[] GridTags = {
                PridaniaPptElementTags.GridID,
                PridaniaPptElementTags.GridBounding,
                PridaniaPptElementTags.GridColumn,
                PridaniaPptElementTags.GridCell,
                PridaniaPptElementTags.GridSeperator,
                PridaniaPptElementTags.GridSummary,
                PridaniaPptElementTags.GridSummaryBoundingCell,
                PridaniaPptElementTags.GridCellContentGroup,
                PridaniaPptElementTags.GridCellContent1,
                PridaniaPptElementTags.GridCellContent2,
                PridaniaPptElementTags.GridSummarySeperator,
                PridaniaPptElementTags.GridFinalSeperator
            };

        /// <summary>
        /// Usage is using(observer.Suspend()) { ... }. Because Monitor locks are reentrant, this
        /// also works on a thread that already holds SyncRoot.
        /// </summary>
        public TableObserverSuspend Suspend()
        {
            return new TableObserverSuspend(this);
        }

        private int SuspendCounter
        {
            get => suspendCounter;
        }

        /// <summary>
        /// Read-modify-write under syncRoot, so concurrent Suspend calls each add exactly one.
        /// </summary>
        private void SuspendCounterAdd()
        {
            lock(syncRoot)
            {
                var counter = SuspendCounter;
                counter += 1;
                suspendCounter = counter;
            }
        }

        /// <summary>
        /// Stops at 0. With the counter at 0, an extra decrement leaves it at 0 instead of making
        /// it -1, which would otherwise block DetectChanges until a later Suspend.
        /// </summary>
        private void SuspendCounterSubstract()
        {
            lock(syncRoot)
            {
                if(SuspendCounter > 0)
                {
                    var counter = SuspendCounter;
                    counter -= 1;
                    suspendCounter = counter;
                }
            }
        }

        /// <summary>
        /// Handler for TableService.LeftMouseUpDelayed; PaintTick applies its usual
        /// TimerDetectionEnabled and table-count checks before painting.
        /// </summary>
        private void OnModelDesignChanged()
        {
            PaintTick();
        }

        public object SyncRoot
        {
            get { return syncRoot; }
        }

        public bool TimerDetectionEnabled
        {
            get { return timerDetectionEnabled; }
            set { timerDetectionEnabled = value; }
        }

        public KeyValuePair<Shape, string>[] LastSelection
        {
            get { return lastSelection; }
        }

        /// <summary>
        /// Every write to lastSelection goes through here, so null is normalised to an empty array
        /// and each change is logged with its tag values.
        /// </summary>
        private void SetLastSelection(KeyValuePair<Shape, string>[] value)
        {
            using(PridaniaLogProxy log = PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger(nameof(TableObserver), nameof(SetLastSelection)))
            {
                lastSelection = value != null ? value : new KeyValuePair<Shape, string>[ 0 ];
                log.Log(GetLastSelectionForLogging(), nameof(TableObserver), nameof(SetLastSelection));
            }
        }

        public void ClearLastSelection()
        {
            SetLastSelection(null);
        }
        /// <summary>
        /// Central dispatcher. It returns at once when the service host has change detection
        /// disabled, and it does nothing at all while a suspend scope is open. Every branch that
        /// paints and gets RefreshAction.Paint calls NewUndoEntryLog. ModelChanged and
        /// RefreshRequested require modelChangedTable and throw ArgumentNullException without it;
        /// an unknown request kind throws ArgumentOutOfRangeException. Exceptions leave the lock
        /// through the lock statement.
        /// </summary>
        public void DetectChanges(TableChangeRequest request, Model.Table modelChangedTable = null)
        {
            if(!PridaniaFactory.GetInstance<PridaniaPptServiceHost>().DetectChangesEnabled)
            {
                return;
            }

            KeyValuePair<Shape, string>[] selection = null;

            lock(syncRoot)
            {
                // With suspendCounter 0 the switch runs; with 1 or more the whole call falls
                // through and returns without painting.
                if(SuspendCounter < 1)
                {
                    switch(request)
                    {
                        // Undo/redo repaints every table and leaves LastSelection as it was.
                        case TableChangeRequest.UndoRedo:
                            using(PridaniaLogProxy log = PridaniaFactory.GetInstance<PridaniaPptServiceHost>().LoggerWithComment(nameof(TableObserver), request, nameof(DetectChanges)))
                            {
                                selection = GetCurrentSelection();
                                TablePainting2.PaintAllTables();
                                return;
                            }
                        // Two-stage repaint. The first stage repaints the tables behind the
                        // previous selection, so edits made while they were selected take effect
                        // once the user moves away. Only when that stage reports None is the table
                        // behind the current selection tried.
                        case TableChangeRequest.SelectionChanged:
                            {
                                using(PridaniaLogProxy log = PridaniaFactory.GetInstance<PridaniaPptServiceHost>().LoggerWithComment(nameof(TableObserver), request, nameof(DetectChanges)))
                                {
                                    RefreshAction result = RefreshAction.None;
                                    selection = GetCurrentSelection();

                                    if(LastSelection.Length > 0)
                                    {
                                        using(log.LogBlock("Paint.LastSelection", nameof(TableObserver), nameof(DetectChanges)))
                                        {
                                            if(LastSelection.Length > 0)
                                            {
                                                // PaintSelection.Default is used when something
                                                // tagged is now selected, and
                                                // PaintSelection.LastSelection when the new
                                                // selection holds no grid shapes.
                                                result = TablePainting2.ApplyTableChange(LastSelection, CollectionChecks.HasElements(selection) ? PaintSelection.Default : PaintSelection.LastSelection);

                                                if(result == RefreshAction.Paint)
                                                {
                                                    PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>().NewUndoEntryLog(nameof(DetectChanges));
                                                }
                                            }
                                        }
                                    }

                                    // if last paint results were all "NONE", try paint over current selection
                                    if(result == RefreshAction.None)
                                    {
                                        // Reached when LastSelection was empty, or when its
                                        // repaint returned None.
                                        using(log.LogBlock("Paint.CurrentSelection", nameof(TableObserver), nameof(DetectChanges)))
                                        {
                                            result = TablePainting2.ApplyTableChange(selection, PaintSelection.SelectedModelTable);
                                            if(result == RefreshAction.Paint)
                                            {
                                                // A repaint can replace the selected shapes, so the
                                                // selection is read again before it is stored;
                                                // otherwise LastSelection would hold shapes from
                                                // before the paint.
                                                selection = GetCurrentSelection();
                                                PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>().NewUndoEntryLog(nameof(DetectChanges));
                                            }
                                        }
                                    }

                                    // Runs whatever the paint results, so the next
                                    // SelectionChanged compares against this selection.
                                    SetLastSelection(selection);
                                    return;
                                }
                            }
                        // A tick always repaints the active slide's tables. It then applies
                        // changes to the current selection only when something tagged was
                        // remembered before; otherwise it breaks out of the switch without
                        // touching LastSelection.
                        case TableChangeRequest.Timer:
                            TablePainting2.RepaintActiveSlideTables();

                            if(LastSelection.Length > 0)
                            {
                                using(PridaniaLogProxy log = PridaniaFactory.GetInstance<PridaniaPptServiceHost>().LoggerWithComment(nameof(TableObserver), request, nameof(DetectChanges)))
                                {
                                    selection = GetCurrentSelection();

                                    using(log.LogBlock("Paint.CurrentSelection", nameof(TableObserver), nameof(DetectChanges)))
                                    {
                                        RefreshAction result = TablePainting2.ApplyTableChange(selection, PaintSelection.Default);
                                        // The selection is read again after ApplyTableChange for
                                        // the same reason as in the SelectionChanged branch:
                                        // painting may replace the selected shapes.
                                        SetLastSelection(GetCurrentSelection());

                                        if(result == RefreshAction.Paint)
                                        {
                                            PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>().NewUndoEntryLog(nameof(DetectChanges));
                                        }

                                        return;
                                    }
                                }
                            }
                            break;
                        // Uses TryPaintTable for the table that raised the model event, passing
                        // LastSelection, and then stores a fresh selection.
                        case TableChangeRequest.ModelChanged:
                            using(PridaniaLogProxy log = PridaniaFactory.GetInstance<PridaniaPptServiceHost>().LoggerWithComment(nameof(TableObserver), request, nameof(DetectChanges)))
                            {
                                using(log.LogBlock("Paint.ModelChanged", nameof(TableObserver), nameof(DetectChanges)))
                                {
                                    if(modelChangedTable == null)
                                    {
                                        throw new ArgumentNullException(nameof(modelChangedTable));
                                    }

                                    if(TablePainting2.TryPaintTable(modelChangedTable, LastSelection) == RefreshAction.Paint)
                                    {
                                        PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>().NewUndoEntryLog(nameof(DetectChanges));
                                    }
                                    SetLastSelection(GetCurrentSelection());

                                    return;
                                }
                            }
                        // Same flow as ModelChanged, but uses PaintTable instead of TryPaintTable.
                        // Only an explicit DetectChanges call with this kind reaches it, because
                        // no handler in this class passes it.
                        case TableChangeRequest.RefreshRequested:
                            using(PridaniaLogProxy log = PridaniaFactory.GetInstance<PridaniaPptServiceHost>().LoggerWithComment(nameof(TableObserver), request, nameof(DetectChanges)))
                            {
                                if(modelChangedTable == null)
                                {
                                    throw new ArgumentNullException(nameof(modelChangedTable));
                                }

                                using(log.LogBlock("Paint.RefreshRequested", nameof(TableObserver), nameof(DetectChanges)))
                                {
                                    if(TablePainting2.PaintTable(modelChangedTable, LastSelection) == RefreshAction.Paint)
                                    {
                                        PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>().NewUndoEntryLog(nameof(DetectChanges));
                                    }
                                    SetLastSelection(GetCurrentSelection());

                                    return;
                                }
                            }
                        default:
                            throw new ArgumentOutOfRangeException(nameof(request));
                    }
                }
            }
        }

        /// <summary>
        /// Removes from LastSelection any pair whose shape reports IsValid as false, for example
        /// after its presentation has closed, so later paints never receive stale shape references.
        /// </summary>
        private void RemoveMissingTables()
        {
            using(PridaniaLogProxy log = PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger(nameof(TableObserver), nameof(RemoveMissingTables)))
            {
                if(LastSelection != null && LastSelection.Length > 0)
                {
                    // Lazy query over the LastSelection array. Removals go to a separate list
                    // copy, so enumerating this query while removing does not change the sequence
                    // it reads.
                    var missingShapeReferences = LastSelection.Where(e => !e.Key.IsValid());

                    if(missingShapeReferences.Any())
                    {
                        log.Log("Found missing shapes", nameof(TableObserver), nameof(RemoveMissingTables));
                        var list = LastSelection.ToList();
                        int removed = 0;

                        foreach(var missing in missingShapeReferences)
                        {
                            // FirstOrDefault on KeyValuePair returns default with a null Key when
                            // nothing matches, so the Key null check tells a real match from no
                            // match.
                            var match = list.FirstOrDefault(e => e.Key == missing.Key && e.Value == missing.Value);
                            if(match.Key != null)
                            {
                                list.Remove(match);
                                removed += 1;
                            }
                        }

                        log.Log($"Removed {removed} elements", nameof(TableObserver), nameof(RemoveMissingTables));
                        // Written back only when at least one invalid shape was found; otherwise
                        // LastSelection is left untouched.
                        SetLastSelection(list.ToArray());
                    }
                }
            }
        }

        /// <summary>
        /// Builds shape/tag pairs from the PowerPoint selection and keeps only shapes with a grid
        /// tag. It returns an empty array, never null, when the selection is not a valid shape or
        /// text selection or when nothing tagged is selected.
        /// </summary>
        private KeyValuePair<Shape, string>[] GetCurrentSelection()
        {
            using(PridaniaLogProxy log = PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger(nameof(TableObserver), nameof(GetCurrentSelection)))
            {
                KeyValuePair<Shape, string>[] selection = null;
                var service = PridaniaFactory.GetInstance<SelectionService>();

                if(service.IsValidShapeOrTextSelection)
                {
                    Selection pptSelection = service.Selection();
                    // Keyed by Shape, so each shape gives at most one pair; Dictionary.Add throws
                    // ArgumentException if the same Shape key comes up again.
                    Dictionary<Shape, string> items = new Dictionary<Shape, string>();

                    foreach(Shape item in pptSelection.ShapeRange)
                    {
                        // PridaniaElementTagValue is checked against GridTags; a null result means
                        // the shape is not part of a grid and is skipped.
                        var tableTag = item.Tags.PridaniaElementTagValue(GridTags);

                        if(tableTag != null)
                        {
                            items.Add(item, tableTag);
                        }
                    }

                    if(service.IsValidChildShapeRangeSelection)
                    {
                        // If we selected a group shape and then text within it, the selection is no longer a Shape, but a ChildShapeRange
                        foreach(Shape item in pptSelection.ChildShapeRange)
                        {
                            var tableTag = item.Tags.PridaniaElementTagValue(GridTags);

                            if(tableTag != null)
                            {
                                items.Add(item, tableTag);
                            }
                        }
                    }

                    selection = items.ToArray();
                }


                if(selection != null)
                {
                    // Returns a new array copy of the pairs.
                    return selection.ToArray();
                }
                return new KeyValuePair<Shape, string>[ 0 ];
            }
        }

        /// <summary>
        /// Every column, sorter, summary, separator and data-provider handler below funnels into
        /// this method, and so into a ModelChanged request for the table that raised the event.
        /// </summary>
        private void OnModelChanged(Model.Table modelTable)
        {
            DetectChanges(TableChangeRequest.ModelChanged, modelTable);
        }
        /// <summary>
        /// A margin change is handled exactly like a model change and repaints the table through
        /// the ModelChanged branch.
        /// </summary>
        private void OnTableMarginChanged(Model.Table modelTable)
        {
            DetectChanges(TableChangeRequest.ModelChanged, modelTable);
        }
        /// <summary>
        /// Skips the tick while timer detection is off or while no table models exist, so idle
        /// ticks cost nothing.
        /// </summary>
        private void PaintTick()
        {
            var tableService = PridaniaFactory.GetInstance<TableService>();
            if(TimerDetectionEnabled && tableService.Tables.Count > 0)
            {
                DetectChanges(TableChangeRequest.Timer);
            }
        }

        private void OnPresentationWindowSelectionChanged()
        {
            DetectChanges(TableChangeRequest.SelectionChanged);
        }

        /// <summary>
        /// Reaches DetectChanges only when at least one table model exists; the selection type
        /// passed in is not used.
        /// </summary>
        private void OnPresentationWindowSelectionChanged(SelectionChangedType selectionType)
        {
            var service = PridaniaFactory.GetInstance<TableService>();
            if(service.Tables.Count > 0)
            {
                using(PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger(nameof(TableObserver), nameof(OnPresentationWindowSelectionChanged)))
                {
                    OnPresentationWindowSelectionChanged();
                }
            }
        }

        /// <summary>
        /// Besides repainting, refreshes the context menus, because adding a column changes the
        /// table's structure.
        /// </summary>
        private void OnModelChangedColumnAdded(Model.Table modelTable, Column data)
        {
            OnModelChanged(modelTable);

            PridaniaFactory.GetInstance<ThisAddIn>().RefreshContextMenus(false);
        }

        /// <summary>
        /// Deleting a column also refreshes the context menus after the repaint.
        /// </summary>
        private void OnModelChangedColumnDeleted(Model.Table modelTable, Column data)
        {
            OnModelChanged(modelTable);

            PridaniaFactory.GetInstance<ThisAddIn>().RefreshContextMenus(false);
        }

        private void OnModelChangedColumnSumModeChanged(Model.Table modelTable, Column data)
        {
            OnModelChanged(modelTable);
        }

        private void OnModelChangedColumnWidthChanged(Model.Table modelTable, Column data)
        {
            OnModelChanged(modelTable);
        }

        private void OnModelChangedSummaryVisibility(Model.Table modelTable)
        {
            OnModelChanged(modelTable);
        }

        private void OnModelChangedFinalSeperatorVisibility(Model.Table modelTable)
        {
            OnModelChanged(modelTable);
        }

        private void OnModelChangedCellSorterChanged(Model.Table modelTable, Column data)
        {
            OnModelChanged(modelTable);
        }

        private void OnModelChangedCellSorterDirectionChanged(Model.Table modelTable, Column data)
        {
            OnModelChanged(modelTable);
        }

        /// <summary>
        /// The string argument and the column are ignored; only the owning table is repainted.
        /// </summary>
        private void OnModelChangedCellSorterModeChanged(Model.Table modelTable, Column data, string arg3)
        {
            OnModelChanged(modelTable);
        }

        private void OnTableDataProviderChanged(Model.Table modelTable)
        {
            OnModelChanged(modelTable);
        }

        /// <summary>
        /// Both column arguments are ignored; the owning table is repainted as a whole.
        /// </summary>
        private void OnModelChangedColumnResetAllWidths(Model.Table modelTable, Column column, Column column2)
        {
            OnModelChanged(modelTable);
        }

        private void DetectUndoRedoChanges()
        {
            DetectChanges(TableChangeRequest.UndoRedo);
        }

        private void OnUndoRedoChanged()
        {
            DetectUndoRedoChanges();
        }

        /// <summary>
        /// The error pane is shown while any table's PaintState is not Normal, and it shows the
        /// message and trace of the table that raised this event. Once every table is Normal, the
        /// pane's details are cleared and it is hidden.
        /// </summary>
        private void OnTableStateChanged(Model.Table modelTable)
        {
            bool visible = PridaniaFactory.GetInstance<TableService>().Tables.Any(t => t.PaintState != TablePaintState.Normal);

            var pane = (TablePaintErrorPane)PridaniaFactory.GetInstance<TaskPaneService>().Pane<TablePaintErrorPane>(true);
            if(visible)
            {
                pane.SetMoreInformations(modelTable, modelTable.StateMessage, modelTable.PaintStateTrace);
            }
            else
            {
                pane.SetMoreInformations(null, string.Empty, string.Empty);
            }
            pane.Pane.Visible = visible;
        }

        /// <summary>
        /// Clears stale shapes from LastSelection first, then removes and disposes every table
        /// model that belongs to the closing presentation.
        /// </summary>
        private void OnPresentationCloseFinal(Microsoft.Office.Interop.PowerPoint.Presentation presentation)
        {
            RemoveMissingTables();

            var tableService = PridaniaFactory.GetInstance<TableService>();
            // ToArray takes a snapshot first, so RemoveDispose does not change Tables while the
            // Where query is still enumerating it.
            var affectedTables = tableService.Tables.Where(e => e.Presentation == presentation).ToArray();

            if(affectedTables.Length > 0)
            {
                foreach(var table in affectedTables)
                {
                    // autoRefresh: false is passed on every removal here.
                    tableService.Tables.RemoveDispose(table, autoRefresh: false);
                }
            }
        }

        /// <summary>
        /// Joins the remembered tag values with a trailing space each, so tags "A" and "B" give "A
        /// B ". An empty selection gives "&lt;None&gt;".
        /// </summary>
        private string GetLastSelectionForLogging()
        {
            string info = string.Empty;

            if(lastSelection != null && lastSelection.Length > 0)
            {
                foreach(var item in lastSelection)
                {
                    info += item.Value + " ";
                }
            }
            else
            {
                info = "<None>";
            }

            return info;
        }

        /// <summary>
        /// Uses TryGetInstance for each service, so disposing after a service is gone skips it
        /// instead of throwing. It ends by clearing LastSelection, which drops the remembered Shape
        /// references.
        /// </summary>
        public void Dispose()
        {
            var tickService = PridaniaFactory.TryGetInstance<TickService>();
            if(tickService != null)
            {
                tickService.Remove(PaintTick);
            }

            var presentations = PridaniaFactory.TryGetInstance<PresentationService>();
            if(presentations != null)
            {
                presentations.PresentationCloseFinal -= OnPresentationCloseFinal;
            }
            var selections = PridaniaFactory.TryGetInstance<SelectionService>();
            if(selections != null)
            {
                selections.SelectionChanged -= OnPresentationWindowSelectionChanged;
            }
            var undoRedo = PridaniaFactory.TryGetInstance<UndoRedoService>();
            if(undoRedo != null)
            {
                undoRedo.UndoRedoChanged -= OnUndoRedoChanged;
            }
            var modelTables = PridaniaFactory.TryGetInstance<TableService>();
            if(modelTables != null)
            {
                PridaniaFactory.GetInstance<TableService>().LeftMouseUpDelayed -= OnModelDesignChanged;
                modelTables.Events.ModelChangedColumnAdded -= OnModelChangedColumnAdded;
                modelTables.Events.ModelChangedColumnDeleted -= OnModelChangedColumnDeleted;
                modelTables.Events.ModelChangedColumnSumModeChanged -= OnModelChangedColumnSumModeChanged;
                modelTables.Events.ModelChangedColumnWidthChanged -= OnModelChangedColumnWidthChanged;
                modelTables.Events.TableSummaryChanged -= OnModelChangedSummaryVisibility;
                modelTables.Events.TableShowFinalSeperatorChanged -= OnModelChangedFinalSeperatorVisibility;
                modelTables.Events.ModelChangedCellSorterChanged -= OnModelChangedCellSorterChanged;
                modelTables.Events.ModelChangedCellSorterDirectionChanged -= OnModelChangedCellSorterDirectionChanged;
                modelTables.Events.ModelChangedCellSorterModeChanged -= OnModelChangedCellSorterModeChanged;
                modelTables.Events.ModelChangedColumnResetAllWidths -= OnModelChangedColumnResetAllWidths;
                modelTables.Events.TableDataProviderChanged -= OnTableDataProviderChanged;
                modelTables.Events.TableStateChanged -= OnTableStateChanged;
            }

            ClearLastSelection();
        }
    }
}
