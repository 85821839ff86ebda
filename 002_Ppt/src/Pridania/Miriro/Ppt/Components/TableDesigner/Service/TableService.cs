/*
 * Tracks the grid tables built from tagged PowerPoint shapes, keeps the set of tables on the
 * active slide current, works out which table and columns the user's selection belongs to, and
 * highlights tables under the mouse. The constructor subscribes to the mouse, selection and
 * presentation services obtained from PridaniaFactory, and Dispose removes those three
 * subscriptions. Slide and presentation changes rebuild ActiveSlideTables from the slide's
 * grid-bounding shapes, as do tables added or removed on the active slide. Shape selections are
 * mapped to a Table through SetSelectedTable and to its columns through SelectedColumns. Mouse
 * moves store the pointer location and recompute each active-slide table's highlight.
 */
namespace Pridania.Miriro.Ppt.Components.TableDesigner.Service {
    using Base.Service;
    using Common;
    using Common.Extensions;
    using Common.Extensions.Ppt;
    using Common.Model;
    using Common.Service;
    using Common.Utils;
    using Microsoft.Office.Interop.PowerPoint;
    using Model;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using Application = Microsoft.Office.Interop.PowerPoint.Application;
    using Column = Model.Column;
    using Table = Model.Table;

    /// <summary>
    /// Holds the selection state (SelectedTable, SelectedColumns) and the mode flags that callers
    /// read, and forwards delayed left mouse-up events only while a table is selected.
    /// </summary>
    public class TableService : IDisposable {
        /// <summary>
        /// Handlers are attached to shared service instances, so an instance must be disposed, or
        /// those services keep calling into it.
        /// </summary>
        public TableService() {
            this.Tables = new Tables();
            this.Tables.Added += x => this.OnTableAdded(x);
            this.Tables.Removed += x => this.OnTableRemoved(x);
            this.Events = new TableServiceEvents(this.Tables);

            this.ActiveSlideTables = new ActiveSlideTables();

            PridaniaFactory.GetInstance<MouseService>().MouseMove += this.OnMouseMove;
            PridaniaFactory.GetInstance<SelectionService>().SelectionChanged += this.OnSelectionChanged;
            PridaniaFactory.GetInstance<PresentationService>().ActivePresentationChanged += this.OnActivePresentationChanged;

            this.SelectedColumns = new ObservableCollection<Column>();
        }

        /// <summary>
        /// Backing delegate for SelectedTableChanged, raised only from SetSelectedTable and only
        /// when the table reference actually changes.
        /// </summary>
        private event Action<Table> selectedTableChanged;

        public event Action<Table> SelectedTableChanged {
            add { this.selectedTableChanged += value; }
            remove { this.selectedTableChanged -= value; }
        }

        public TableServiceEvents Events { get; private set; }

        public Table SelectedTable {
            get { return this.table; }
        }

        /// <summary>
        /// Handlers are moved from the old table to the new one: the old table's TypeChanged and
        /// the mouse-up forwarding are detached first, then SelectedTableChanged is raised, then
        /// the new table is attached. Passing null detaches everything, so LeftMouseUpDelayed stops
        /// firing until a table is selected again. Setting the same table again does nothing, which
        /// keeps handlers from being attached twice.
        /// </summary>
        private void SetSelectedTable(Table table) {
            if (this.table != table) {
                if (this.table != null) {
                    this.table.Columns.TypeChanged -= this.Columns_TypeChanged;
                    PridaniaFactory.GetInstance<MouseService>().MouseLeftUpDelayed -= this.MouseService_LeftUpDelayed;
                }
                this.table = table;
                this.selectedTableChanged?.Invoke(this.table);

                if (this.table != null) {
                    this.table.Columns.TypeChanged += this.Columns_TypeChanged;
                    PridaniaFactory.GetInstance<MouseService>().MouseLeftUpDelayed += this.MouseService_LeftUpDelayed;
                }
            }
        }

        /// <summary>
        /// Backing delegate for LeftMouseUpDelayed, invoked from MouseService_LeftUpDelayed.
        /// </summary>
        private event Action leftMouseUpDelayed;

        public event Action LeftMouseUpDelayed {
            add { this.leftMouseUpDelayed += value; }
            remove { this.leftMouseUpDelayed -= value; }
        }

        /// <summary>
        /// Updated in place with Remove, Add and Clear rather than replaced, so observers of the
        /// collection see each change as it happens.
        /// </summary>
        public ObservableCollection<Column> SelectedColumns { get; set; }
        public Tables Tables { get; private set; }
        public ActiveSlideTables ActiveSlideTables { get; private set; }
        public Point MouseLocation { get; private set; }
        /// <summary>
        /// Set only through ActivateTemplateDesignMode and DeactivateTemplateDesignMode.
        /// </summary>
        public bool TemplateDesignMode { get; private set; }
        public bool TemplateEditMode { get; set; }
        public bool LegacyRenderingMode { get; set; }

        private void MouseService_LeftUpDelayed() {
            this.leftMouseUpDelayed?.Invoke();
        }

        /// <summary>
        /// When a column of the selected table is replaced by another column, the replacement takes
        /// over the old column's place in the selection. It is appended at the end, so if [A, B] is
        /// selected and A is replaced by C, the result is [B, C]. Columns that are not selected are
        /// ignored.
        /// </summary>
        private void Columns_TypeChanged(Table arg1, Column arg2, Column arg3) {
            var existingColumn = this.SelectedColumns.FirstOrDefault(x => x == arg2);
            if (existingColumn != null) {
                this.SelectedColumns.Remove(existingColumn);
                this.SelectedColumns.Add(arg3);
            }
        }

        public void ActivateTemplateDesignMode() {
            this.TemplateDesignMode = true;
        }

        public void DeactivateTemplateDesignMode() {
            this.TemplateDesignMode = false;
        }

        /// <summary>
        /// The whole loop runs as one call through InvokerService, and each table's highlight is
        /// recomputed from the last stored MouseLocation.
        /// </summary>
        public void SetupTableHighlightsOnActiveSlide() {
            var invokerService = PridaniaFactory.GetInstance<InvokerService>();
            invokerService.Invoke(() => {
                foreach (var table in this.ActiveSlideTables.AllItems()) {
                    this.SetupTableHighlightOnActiveSlide(table);
                }
            });
        }

        /// <summary>
        /// Highlights will be determined and set when mouse hovers a table region
        /// </summary>
        public void SetupTableHighlightOnActiveSlide(Table table) {
            // True only while the stored mouse location lies inside the adorner's screen
            // rectangle. Because this runs on every mouse move, the highlight switches off again
            // once the pointer leaves.
            table.Adorner.Highlight = table.Adorner.ScreenRect.Contains(this.MouseLocation);
        }

        /// <summary>
        /// Resolves the ID to a Slide of the active presentation. First throws when no slide in the
        /// presentation has that ID. Without an active presentation, the active slide tables are
        /// cleared.
        /// </summary>
        private void Presentation_SlideSelectionChanged(int slideId) {
            var presentationService = PridaniaFactory.GetInstance<PresentationService>();
            if (presentationService.HasActivePresentation) {
                var slide = presentationService.ActivePresentation.Slides.Range().ToEnumerable<Slide>().First(x => x.SlideID == slideId);
                this.Presentation_SlideSelectionChanged(slide);
            } else {
                this.Presentation_SlideSelectionChanged((Slide)null);
            }
        }

        /// <summary>
        /// Only shapes tagged as grid bounding are passed on, so each table is rebuilt from its
        /// outer shape. A null slide clears the set and records slide ID 0.
        /// </summary>
        private void Presentation_SlideSelectionChanged(Slide newActiveSlide) {
            if (newActiveSlide != null) {
                var presentation = PridaniaFactory.GetInstance<PresentationService>().ActivePresentation;
                var shapes = newActiveSlide.Shapes.ToEnumerable<Shape>().Where(x => x.Tags.HasTag(PridaniaPptElementTags.Element, PridaniaPptElementTags.GridBounding));
                var activeSlideTables = this.Tables.FromShapeId(
                    presentation,
                    newActiveSlide.SlideID,
                    shapes);

                this.ActiveSlideTables.ReplaceTables(newActiveSlide.SlideID, activeSlideTables);
            } else {
                this.ActiveSlideTables.ReplaceTables(0, null);
            }
        }

        private void OnActivePresentationChanged(Presentation activePresentation) {
            if (activePresentation != null) {
                var activeSlide = PridaniaFactory.GetInstance<Application>().ActiveSlide(false, false);
                this.Presentation_SlideSelectionChanged(activeSlide);
            } else {
                this.Presentation_SlideSelectionChanged((Slide)null);
            }
        }

        private void OnSelectionChanged(SelectionChangedType changedType) {
            var selection = PridaniaFactory.GetInstance<SelectionService>().Selection();

            // Only slide selection changes rebuild the active slide tables. Processing then
            // continues, so the shape selection is evaluated for every change type.
            if (changedType == SelectionChangedType.SlideSelection) {
                var activeSlide = PridaniaFactory.GetInstance<Application>().ActiveSlide(false, false);
                this.Presentation_SlideSelectionChanged(activeSlide);
            }

            PridaniaFactory.GetInstance<TickService>();
            // A table can be selected only by a shape or text selection on exactly one slide. Any
            // other selection clears both the selected columns and the selected table.
            if (selection.IsShapesOrTextSelection() && selection.SlideRange.Count == 1) {
                var selectedSlideId = selection.SlideRange.SlideID;
                if (selection.ShapeRange.ToEnumerable<Shape>().Any(x => x.Tags.HasPridaniaElementTagValue(TableObserver.GridTags))) {
                    var presentation = PridaniaFactory.GetInstance<PresentationService>().ActivePresentation;
                    var selectionShapeIds = selection.ShapeRange.ToEnumerable<Shape>().Where(x => x.Tags.HasPridaniaElementTagValue(TableObserver.GridTags)).ToArray();
                    // Only the first grid-tagged shape decides which table is selected, although
                    // columns are collected from all of them below.
                    var selectionShapeId = selectionShapeIds.First().Id;
                    // The table must belong to the active presentation and to the selection's
                    // slide, and the shape ID must match any of its parts. When nothing matches,
                    // FirstOrDefault yields null and the selected table is cleared.
                    this.SetSelectedTable(
                        this.Tables.FirstOrDefault(
                            x => x.Presentation == presentation &&
                            (x.SlideId == selectedSlideId && (
                            // Shape is Table-Bounding
                            x.Adorner.Id == selectionShapeId ||
                            // Shape is Cell of Table
                            x.Cells().ContainsShapeId(selectionShapeId) ||
                            // Shape is Cell Seperator of Table
                            x.Cells().ContainsSeperatorShapeId(selectionShapeId) ||
                            // Shape is Column of Table
                            x.Columns.ContainsShapeId(selectionShapeId) ||
                            // Shape is SummaryBoundingCell of table
                            x.Summary.Adorner.BoundingShapeId == selectionShapeId ||
                            // Shape is SummaryCell of Table
                            x.Summary.Cells.ContainsShapeId(selectionShapeId) ||
                            // Shape is SummaryCell Seperator of table
                            (x.Summary.Adorner?.Seperator?.HasShape(selectionShapeId) == true) ||
                            // Shape is Final Seperator of Table
                            x.Final.HasShape(selectionShapeId))))
                     );

                    if (this.SelectedTable != null) {
                        // Collect selected Columns
                        var columns = new List<Column>();
                        // Each grid tag is mapped back to the column that owns the shape. Content
                        // shapes are matched by their group or by child index 0 or 1, and shapes
                        // with other tags add nothing. Two cells of the same column add that
                        // column twice, which the merge below absorbs.
                        foreach (var shape in selectionShapeIds) {
                            if (shape.Tags.HasTag(PridaniaPptElementTags.Element, PridaniaPptElementTags.GridColumn)) {
                                columns.Add(this.SelectedTable.Columns.AllItems().First(x => x.Adorner.Id == shape.Id));
                            } else if (shape.Tags.HasTag(PridaniaPptElementTags.Element, PridaniaPptElementTags.GridCell)) {
                                var cell = this.SelectedTable.Cells().First(x => x.Adorner.BoundingShapeId == shape.Id);
                                columns.Add(cell.Column);
                            } else if (shape.Tags.HasTag(PridaniaPptElementTags.Element, PridaniaPptElementTags.GridCellContentGroup)) {
                                var cell = this.SelectedTable.Cells().First(x => x.Adorner.HasContent && x.Adorner.IsContentShapeGroupEqual(shape.Id));
                                columns.Add(cell.Column);
                            } else if (shape.Tags.HasTag(PridaniaPptElementTags.Element, PridaniaPptElementTags.GridCellContent1)) {
                                var cell = this.SelectedTable.Cells().First(x => x.Adorner.HasContent && x.Adorner.IsContentShapeChildEqual(0, shape.Id));
                                columns.Add(cell.Column);
                            } else if (shape.Tags.HasTag(PridaniaPptElementTags.Element, PridaniaPptElementTags.GridCellContent2)) {
                                var cell = this.SelectedTable.Cells().First(x => x.Adorner.HasContent && x.Adorner.IsContentShapeChildEqual(1, shape.Id));
                                columns.Add(cell.Column);
                            } else if (shape.Tags.HasTag(PridaniaPptElementTags.Element, PridaniaPptElementTags.GridSeperator)) {
                                var cell = this.SelectedTable.Cells().First(x => x.Adorner?.Seperator?.Shape?.Id == shape.Id);
                                columns.Add(cell.Column);
                            } else if (shape.Tags.HasTag(PridaniaPptElementTags.Element, PridaniaPptElementTags.GridSummaryBoundingCell)) {
                                var cell = this.SelectedTable.Summary.Cells.First(x => x.Adorner.BoundingShapeId == shape.Id);
                                columns.Add(cell.Column);
                            } else if (shape.Tags.HasTag(PridaniaPptElementTags.Element, PridaniaPptElementTags.GridFinalSeperator)) {
                                var finalSeperator = this.SelectedTable.Final.Shapes.First(x => x.IsEqualShape(shape.Id));
                                columns.Add(finalSeperator.Column);
                            }
                        }

                        // The merge works on a snapshot array, so removing items cannot disturb
                        // the enumeration. Columns still selected keep their positions, which
                        // avoids needless notifications. For example, with [A, B] selected and
                        // collected [B, C, C], A is removed and C is added once, giving [B, C].
                        var columnsToRemove = this.SelectedColumns.ToArray().Where(x => !columns.Contains(x));
                        foreach (var column in columnsToRemove) {
                            this.SelectedColumns.Remove(column);
                        }

                        foreach (var column in columns) {
                            if (!this.SelectedColumns.Contains(column)) {
                                this.SelectedColumns.Add(column);
                            }
                        }
                    } else {
                        // The selected table was already set to null by the lookup above, so only
                        // the columns remain to be cleared.
                        this.SelectedColumns.Clear();
                        return;
                    }
                } else {
                    // The selection has no grid shapes, so both the table selection and the column
                    // selection are dropped.
                    this.SelectedColumns.Clear();
                    this.SetSelectedTable(null);
                    return;
                }
            } else {
                this.SelectedColumns.Clear();
                this.SetSelectedTable(null);
            }
        }

        /// <summary>
        /// Only changes on the slide currently shown in ActiveSlideTables trigger a rebuild. The
        /// rebuild goes through the ID overload, so it reads the slide again from the active
        /// presentation.
        /// </summary>
        private void OnTableAdded(TableAddedEventArgument arg) {
            if (this.ActiveSlideTables.SlideId == arg.SlideId) {
                this.Presentation_SlideSelectionChanged(arg.SlideId);
            }
        }

        /// <summary>
        /// Mirrors OnTableAdded: a removal on the active slide rebuilds that slide's table set.
        /// </summary>
        private void OnTableRemoved(TableRemovedEventArgument arg) {
            if (this.ActiveSlideTables.SlideId == arg.SlideId) {
                this.Presentation_SlideSelectionChanged(arg.SlideId);
            }
        }

        /// <summary>
        /// The location is stored before the highlights are recomputed, because
        /// SetupTableHighlightOnActiveSlide reads MouseLocation.
        /// </summary>
        private void OnMouseMove(MouseEventArgs e) {
            Execute.Call(() => {
                this.MouseLocation = e.Location;
                this.SetupTableHighlightsOnActiveSlide();
            }, Execute.CatchMode.Silent);
        }

        /// <summary>
        /// Each service is unsubscribed only when TryGetInstance returns one. The tables are then
        /// disposed and cleared with DisposeClear.
        /// </summary>
        public void Dispose() {
            var mouseService = PridaniaFactory.TryGetInstance<MouseService>();
            if (mouseService != null) {
                mouseService.MouseMove -= this.OnMouseMove;
            }

            var selectionService = PridaniaFactory.TryGetInstance<SelectionService>();
            if (selectionService != null) {
                selectionService.SelectionChanged -= this.OnSelectionChanged;
            }

            var presentationService = PridaniaFactory.TryGetInstance<PresentationService>();
            if (presentationService != null) {
                presentationService.ActivePresentationChanged -= this.OnActivePresentationChanged;
            }

            this.Tables.DisposeClear();
        }

        /// <summary>
        /// Backing field for SelectedTable. Change it only through SetSelectedTable so that the
        /// event handlers move along with it.
        /// </summary>
        private Table table;
    }
}
