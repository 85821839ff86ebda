/*
 * Models one designer table on a slide. The constructor takes margins, summary visibility and the
 * final seperator flag from a layout, then draws a bounding shape through TableAdorner; columns,
 * rows, summary and final seperator hold the shapes laid out inside it. Setting the margins or the
 * paint state raises an internal event only when the value really changes, while SetDataProvider
 * raises its event on every call. Header and seperator styles are checked against and written to
 * Layout. Design supplies values that LoadDefaultDesign or PropertiesFromTable copy in.
 * ModelShapes collects every shape the table owns, and DeleteShapes, Complete and SaveLayoutTags
 * work from it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Contribution.Models;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Common.Model;
using Pridania.Miriro.Common.Model.Base;
using Pridania.Miriro.Common.Model.Tags;
using Pridania.Miriro.Common.Utils;
using Pridania.Miriro.Ppt.Components.TableDesigner.Service;
using Pridania.Miriro.Ppt.Model;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model
{
    /// <summary>
    /// A designer table: its columns, rows, summary and final seperator drawn as shapes on one slide, fed by a data provider.
    /// </summary>
    public class Table : IDisposable
    {
        /// <summary>
        /// Margins sit in fields so the properties can raise MarginChanged only on a change; the
        /// constructor writes the fields directly, so creating a table raises no MarginChanged.
        /// </summary>
        private float rowsMargin;
        private float columnsMargin;
        private TablePaintState paintState = TablePaintState.Normal;

        public Table(int slideId, float left, float top, float width, float height, PridaniaPptTableLayout layout, Presentation presentation)
        {
            if (layout == null)
            {
                throw new ArgumentNullException(nameof(layout));
            }

            // Each instance gets a fresh GUID, so two tables on one slide built from the same
            // layout still get different ids.
            this.Id = Guid.NewGuid().ToString();
            this.SlideId = slideId;
            this.Presentation = presentation;
            this.Layout = layout;
            this.rowsMargin = layout.RowsMargin;
            this.columnsMargin = layout.ColumnsMargin;
            this.Columns = new Columns(this);
            this.Rows = new Rows(this);
            // Summary's initializer goes through the Visible setter, but its VisibleChanged has no
            // handlers yet at this point.
            this.Summary = new Summary(this) { Visible = layout.SummaryVisible };
            this.Final = new FinalSeperator(this) { ShowFinalSeperator = layout.FinalSeperatorVisible };
            // The adorner is created last because drawing its bounding shape reads Presentation,
            // SlideId and Id, which must already be set.
            this.Adorner = new TableAdorner(this, left, top, width, height);
        }

        public event EventHandler<TablePaintedEventArgs> Painted;

        internal event Action<Table> MarginChanged;

        internal event Action<Table> DataProviderChanged;

        internal event Action<Table> StateChanged;

        /// <summary>
        /// Value of the <see cref="PridaniaPptElementTags.GridID"/> tag of the table's shapes.
        /// </summary>
        public string Id { get; private set; }

        public int SlideId { get; private set; }

        /// <summary>
        /// GetSlideId, TableSlideId and dvn all return SlideId unchanged.
        /// </summary>
        public int GetSlideId() => this.SlideId;

        public int TableSlideId() => this.SlideId;

        public int dvn() => this.SlideId;

        public Presentation Presentation { get; private set; }

        public TableType TableType { get; set; } = TableType.DynamicGrid;

        public TableAdorner Adorner { get; private set; }

        public Columns Columns { get; private set; }

        public Rows Rows { get; private set; }

        public Summary Summary { get; private set; }

        public FinalSeperator Final { get; private set; }

        /// <summary>
        /// A new Cells object over this table is built on every call.
        /// </summary>
        public Cells Cells() => new Cells(this);

        public PridaniaPptTableLayout Layout { get; private set; }

        /// <summary>
        /// The design whose column layouts the columns take.
        /// </summary>
        public PridaniaPptTableLayout Design { get; set; }

        public DataProvider DataProvider { get; private set; }

        public float RowsMargin
        {
            get { return this.rowsMargin; }
            set
            {
                // An exact float comparison: any different value, however small the difference,
                // raises MarginChanged.
                if (this.rowsMargin != value)
                {
                    this.rowsMargin = value;
                    this.MarginChanged?.Invoke(this);
                }
            }
        }

        public float ColumnsMargin
        {
            get { return this.columnsMargin; }
            set
            {
                if (this.columnsMargin != value)
                {
                    this.columnsMargin = value;
                    this.MarginChanged?.Invoke(this);
                }
            }
        }

        /// <summary>
        /// Index of the data row the table's first row shows.
        /// </summary>
        public int StartRowDataSourceIndex { get; set; }

        /// <summary>
        /// Index of the data row the table's last row shows; null without rows.
        /// </summary>
        public int? LastRowDataSourceIndex => this.Rows.Count > 0 ? this.Rows[this.Rows.Count - 1].DataSourceIndex : (int?)null;

        /// <summary>
        /// Index of the last data row the summary adds up when the table shows no rows of its own.
        /// </summary>
        public int TableSummaryLastRowIndex { get; set; }

        /// <summary>
        /// True when the table's rows reach the last data row.
        /// </summary>
        public bool ShowsEndOfDataSource => this.DataProvider == null || this.LastRowDataSourceIndex >= this.DataProvider.Rows().Length - 1;

        /// <summary>
        /// True only when the summary is switched on and at least one column has a summary; with
        /// Visible set but no summary column, the row does not show.
        /// </summary>
        public bool SummaryShouldVisible() => this.Summary.Visible && this.Columns.AllItems().Any(c => c.SummaryAvailable);

        /// <summary>
        /// Filled by CreatePickupShapesToGetRealImageSize with sizes in points, keyed by data item.
        /// </summary>
        public Dictionary<DataItem, SizeF> RealImageSizes { get; } = new Dictionary<DataItem, SizeF>();

        public TablePaintState PaintState
        {
            get { return this.paintState; }
            set
            {
                if (this.paintState != value)
                {
                    this.paintState = value;
                    this.StateChanged?.Invoke(this);
                }
            }
        }

        /// <summary>
        /// Both texts start empty and go back to empty through ClearStateTraceMessage.
        /// </summary>
        public string StateMessage { get; set; } = string.Empty;

        public string PaintStateTrace { get; set; } = string.Empty;

        public void ClearStateTraceMessage()
        {
            this.StateMessage = string.Empty;
            this.PaintStateTrace = string.Empty;
        }

        /// <summary>
        /// Rows are always disposed, and columns are disposed only when keepColumns is false.
        /// DataProviderChanged fires last, after DataProvider and StartRowDataSourceIndex hold
        /// their new values, and it fires even when the same provider is passed again.
        /// </summary>
        public void SetDataProvider(DataProvider dataProvider, int startRowDataSourceIndex = 0, bool keepColumns = false)
        {
            if (!keepColumns)
            {
                this.Columns.DisposeClearWithoutNotification();
            }
            this.Rows.DisposeClear();
            this.DataProvider = dataProvider;
            this.StartRowDataSourceIndex = startRowDataSourceIndex;
            this.DataProviderChanged?.Invoke(this);
        }

        /// <summary>
        /// Takes the default design for the columns' styles, margins, summary and final seperator.
        /// </summary>
        public void LoadDefaultDesign()
        {
            // Design is assigned first; the values after it go through the property setters, so
            // MarginChanged and the summary's VisibleChanged fire for each value that differs.
            this.Design = PridaniaFactory.GetInstance<PridaniaPptServiceHost>().TableDefaultLayout;
            this.RowsMargin = this.Design.RowsMargin;
            this.ColumnsMargin = this.Design.ColumnsMargin;
            this.Summary.Visible = this.Design.SummaryVisible;
            this.Final.ShowFinalSeperator = this.Design.FinalSeperatorVisible;
        }

        /// <summary>
        /// Copies the same settings as LoadDefaultDesign plus TableType, assigning the source's
        /// Design to this table.
        /// </summary>
        public void PropertiesFromTable(Table source)
        {
            this.TableType = source.TableType;
            this.Design = source.Design;
            this.RowsMargin = source.RowsMargin;
            this.ColumnsMargin = source.ColumnsMargin;
            this.Summary.Visible = source.Summary.Visible;
            this.Final.ShowFinalSeperator = source.Final.ShowFinalSeperator;
        }

        /// <summary>
        /// The column widths after the table is widened (or narrowed) by <paramref name="delta"/> points, shared in proportion to the widths.
        /// </summary>
        public IEnumerable<RectangleF> CalculateResizedColumns(float delta)
        {
            // Example: columns 100 and 300 wide, delta 40, table left 50, ColumnsMargin 10. The
            // total is 400, so the widths become 100 + 40 * 100 / 400 = 110 and 300 + 40 * 300 /
            // 400 = 330, at lefts 50 and 50 + 110 + 10 = 170. The rectangles are computed lazily,
            // so they use the widths current at enumeration.
            var columns = this.Columns.AllItems();
            var total = columns.Sum(c => c.Adorner.Width);
            var left = this.Adorner.Left;
            foreach (var column in columns)
            {
                // With a total of zero, widths stay as they are, which avoids dividing by zero. A
                // shrink can never go below 1 point: width 10 of total 100 with delta -200 gives
                // 10 - 20 = -10, clamped to 1.
                var width = total > 0 ? Math.Max(column.Adorner.Width + delta * column.Adorner.Width / total, 1f) : column.Adorner.Width;
                yield return new RectangleF(left, this.Adorner.Top, width, column.Adorner.Height);
                left += width + this.ColumnsMargin;
            }
        }

        /// <summary>
        /// Header style checks and copies use Layout, not Design.
        /// </summary>
        public SameResult HasValidColumnHeaderShapePropertyValues(Shape shape) => this.Layout.ColumnHeaderStyle.DoHasSamePropertyValues(shape);

        public void ColumnHeaderStyleFromSource(Shape shape) => this.Layout.ColumnHeaderStyle.DoFromSource(shape);

        public void ColumnHeaderStyleToTarget(Shape shape) => this.Layout.ColumnHeaderStyle.DoToTarget(shape);

        public SameResult HasValidSeperatorShapePropertyValues(Shape shape) => this.Layout.SeperatorStyle.DoHasSamePropertyValues(shape);

        /// <summary>
        /// These overloads unwrap each kind of seperator to its shape and check it against the same
        /// SeperatorStyle.
        /// </summary>
        public SameResult HasValidSeperatorShapePropertyValues(Seperator seperator) => this.HasValidSeperatorShapePropertyValues(seperator.Shape);

        public SameResult HasValidSeperatorShapePropertyValues(SummarySeperatorShape seperator) => this.HasValidSeperatorShapePropertyValues(seperator.UnderlyingShape);

        public SameResult HasValidSeperatorShapePropertyValues(FinalSeperatorShape seperator) => this.HasValidSeperatorShapePropertyValues(seperator.UnderlyingShape);

        public void SeperatorStyleFromSource(Shape shape) => this.Layout.SeperatorStyle.DoFromSource(shape);

        public void SeperatorStyleToTarget(Shape shape) => this.Layout.SeperatorStyle.DoToTarget(shape);

        /// <summary>
        /// Measures the pictures the data provider holds as bytes, in points.
        /// </summary>
        public void CreatePickupShapesToGetRealImageSize()
        {
            // The dictionary is cleared first, so sizes from an earlier provider do not remain.
            this.RealImageSizes.Clear();
            // Only items whose Value2IncludeParent holds a byte array are measured; null items are
            // skipped by the null-conditional check.
            foreach (var item in this.DataProvider.Rows().SelectMany(r => r).Where(i => i?.Value2IncludeParent is byte[]))
            {
                // Each picture gets its own Execute.Call with CatchMode.Silent; an item whose
                // bytes fail to load as an image gets no entry, because the assignment comes after
                // the load.
                Execute.Call(() =>
                {
                    using (var stream = new MemoryStream((byte[])item.Value2IncludeParent))
                    using (var image = Image.FromStream(stream))
                    {
                        // Pixels are turned into points at 72 per inch using the image's own
                        // resolution: 960 pixels at 96 dpi give 960 * 72 / 96 = 720 points.
                        this.RealImageSizes[item] = new SizeF(image.Width * 72f / image.HorizontalResolution, image.Height * 72f / image.VerticalResolution);
                    }
                }, Execute.CatchMode.Silent);
            }
        }

        /// <summary>
        /// Only empties RealImageSizes.
        /// </summary>
        public void DestroyPickupShapesToGetRealImageSize()
        {
            this.RealImageSizes.Clear();
        }

        internal void RaisePainted()
        {
            // Each raise passes a new, empty TablePaintedEventArgs.
            this.Painted?.Invoke(this, new TablePaintedEventArgs());
        }

        /// <summary>
        /// Leaves the table's shapes on the slide as plain shapes: their tags go and so does the bounding shape.
        /// </summary>
        public void Complete()
        {
            // Every valid shape except the table's bounding shape loses all its tags, including
            // the GridID that ties it to this table. The bounding shape is deleted only after the
            // loop, and ModelShapes has already built its list, so removing tags does not change
            // which shapes are visited.
            foreach (var shape in this.ModelShapes().Where(s => s != this.Adorner.BoundingShape && s.IsValid()))
            {
                shape.Tags.DeleteAllTags();
            }
            this.Adorner.BoundingShape.SafeDelete();
        }

        /// <summary>
        /// Deletes all shapes of the table from its slide.
        /// </summary>
        public void DeleteShapes()
        {
            // ToArray takes all shapes before the first deletion, so no shape is deleted while the
            // query is still reading the adorners.
            foreach (var shape in this.ModelShapes().ToArray())
            {
                shape.SafeDelete();
            }
        }

        /// <summary>
        /// The shapes of the table: bounding, column, cell, summary and seperator shapes.
        /// </summary>
        internal IEnumerable<Shape> ModelShapes()
        {
            // The table's bounding shape comes first. The list is built in full before returning,
            // and nulls and repeats are filtered out only at the end.
            var shapes = new List<Shape> { this.Adorner.BoundingShape };
            shapes.AddRange(this.Columns.AllItems().Select(c => c.Adorner.BoundingShape));
            foreach (var cell in this.Cells().AllItems())
            {
                shapes.Add(cell.Adorner.BoundingShape.UnderlyingShape);
                if (cell.Adorner.HasContent)
                {
                    shapes.Add(cell.Adorner.ContentShapeGroup);
                    // For grouped content, both the group and each shape inside it are added, so
                    // Complete also strips the tags of the grouped shapes.
                    if (cell.Adorner.ContentShapeGroup.Type == Microsoft.Office.Core.MsoShapeType.msoGroup)
                    {
                        shapes.AddRange(cell.Adorner.ContentShapeGroup.GroupItems.Cast<Shape>());
                    }
                }
                shapes.Add(cell.Adorner.Seperator?.Shape);
            }
            shapes.Add(this.Summary.Adorner?.BoundingShape);
            shapes.AddRange(this.Summary.Cells.AllItems().Select(c => c.Adorner.BoundingShape));
            shapes.AddRange(this.Summary.Adorner?.Seperator?.Shapes.Select(s => s.UnderlyingShape) ?? Enumerable.Empty<Shape>());
            shapes.AddRange(this.Final.Shapes?.Select(s => s.UnderlyingShape) ?? Enumerable.Empty<Shape>());
            // Nulls come from cells without a seperator and from a summary that is not drawn;
            // Distinct drops repeated entries.
            return shapes.Where(s => s != null).Distinct();
        }

        /// <summary>
        /// Tags the table's shapes as the presentation of a design keeps them, for <see cref="Converter.LibraryItemTableDesignConverter"/> to read the layout back.
        /// </summary>
        internal void SaveLayoutTags()
        {
            // The column index saved in the tags is the column's position in Columns, while
            // summary cells further down use cell.Column.Index.
            var columns = this.Columns.AllItems();
            for (int i = 0; i < columns.Count; i++)
            {
                var type = columns[i].GetType().FullName;
                // The configuration is serialized once per column and shared by its cell tags; the
                // header tag carries only the index and the type name.
                var configuration = columns[i].Configuration.Serialize().ToString();
                new TableLayoutShapeTag { IsColumnHeader = true, ColumnIndex = i, ModelColumnTypeName = type }.Save(columns[i].Adorner.BoundingShape);
                foreach (var adorner in columns[i].Cells().AllItems().Select(c => c.Adorner))
                {
                    if (adorner.IsBoundingShapeOwner && adorner.BoundingShape.UnderlyingShape != null)
                    {
                        new TableLayoutShapeTag { ColumnIndex = i, ModelColumnTypeName = type, ColumnConfiguration = configuration }.Save(adorner.BoundingShape.UnderlyingShape);
                    }
                    if (adorner.HasContent)
                    {
                        // A group is tagged with IsGrouped true, and the shapes from
                        // CloneContenShapeChild(0) and (1) are tagged with the Content and Group
                        // parts. The Group part carries neither a type name nor a configuration.
                        var grouped = adorner.ContentShapeGroup.Type == Microsoft.Office.Core.MsoShapeType.msoGroup;
                        new TableLayoutShapeTag { ColumnIndex = i, ModelColumnTypeName = type, IsGrouped = grouped, ColumnConfiguration = configuration }.Save(adorner.ContentShapeGroup);
                        if (grouped)
                        {
                            new TableLayoutShapeTag { ColumnIndex = i, Part = "Content", ColumnConfiguration = configuration }.Save(adorner.CloneContenShapeChild(0));
                            new TableLayoutShapeTag { ColumnIndex = i, Part = "Group" }.Save(adorner.CloneContenShapeChild(1));
                        }
                    }
                }
            }
            // Row seperators and final seperator lines are all tagged GridSeperator with
            // ColumnIndex -1, tied to no column; summary seperators are not among these lines and
            // get no tag here.
            var lines = this.Cells().AllItems().Select(c => c.Adorner.Seperator?.Shape).Concat(this.Final.Shapes?.Select(s => s.UnderlyingShape) ?? Enumerable.Empty<Shape>());
            foreach (var line in lines.Where(s => s != null))
            {
                new TableLayoutShapeTag { ColumnIndex = -1, ModelColumnTypeName = PridaniaPptElementTags.GridSeperator }.Save(line);
            }
            if (this.Summary.Adorner.BoundingShape != null)
            {
                new TableLayoutShapeTag { ColumnIndex = -1, ModelColumnTypeName = PridaniaPptElementTags.GridSummary }.Save(this.Summary.Adorner.BoundingShape);
            }
            // Summary cells without an adorner or a shape are skipped; the rest record their
            // column's own Index.
            foreach (var cell in this.Summary.Cells.AllItems().Where(c => c.Adorner?.BoundingShape != null))
            {
                new TableLayoutShapeTag { ColumnIndex = cell.Column.Index, ModelColumnTypeName = PridaniaPptElementTags.GridSummaryBoundingCell }.Save(cell.Adorner.BoundingShape);
            }
        }

        public void Dispose()
        {
            // Releases the child collections only; this method itself calls no delete, and
            // Summary.Dispose leaves the summary's shapes on the slide.
            this.Columns.DisposeClear();
            this.Rows.Dispose();
            this.Summary.Dispose();
            this.Final.Dispose();
        }

        public override string ToString()
        {
            return $"Table {this.Id} on slide {this.SlideId}";
        }

    }
}
