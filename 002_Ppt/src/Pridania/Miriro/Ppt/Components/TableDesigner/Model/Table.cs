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
        private float rowsMargin;
        private float columnsMargin;
        private TablePaintState paintState = TablePaintState.Normal;

        public Table(int slideId, float left, float top, float width, float height, PridaniaPptTableLayout layout, Presentation presentation)
        {
            if (layout == null)
            {
                throw new ArgumentNullException(nameof(layout));
            }

            Id = Guid.NewGuid().ToString();
            SlideId = slideId;
            Presentation = presentation;
            Layout = layout;
            rowsMargin = layout.RowsMargin;
            columnsMargin = layout.ColumnsMargin;
            Columns = new Columns(this);
            Rows = new Rows(this);
            Summary = new Summary(this) { Visible = layout.SummaryVisible };
            Final = new FinalSeperator(this) { ShowFinalSeperator = layout.FinalSeperatorVisible };
            Adorner = new TableAdorner(this, left, top, width, height);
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

        public int GetSlideId() => SlideId;

        public int TableSlideId() => SlideId;

        public int dvn() => SlideId;

        public Presentation Presentation { get; private set; }

        public TableType TableType { get; set; } = TableType.DynamicGrid;

        public TableAdorner Adorner { get; private set; }

        public Columns Columns { get; private set; }

        public Rows Rows { get; private set; }

        public Summary Summary { get; private set; }

        public FinalSeperator Final { get; private set; }

        public Cells Cells() => new Cells(this);

        public PridaniaPptTableLayout Layout { get; private set; }

        /// <summary>
        /// The design whose column layouts the columns take.
        /// </summary>
        public PridaniaPptTableLayout Design { get; set; }

        public DataProvider DataProvider { get; private set; }

        public float RowsMargin
        {
            get { return rowsMargin; }
            set
            {
                if (rowsMargin != value)
                {
                    rowsMargin = value;
                    MarginChanged?.Invoke(this);
                }
            }
        }

        public float ColumnsMargin
        {
            get { return columnsMargin; }
            set
            {
                if (columnsMargin != value)
                {
                    columnsMargin = value;
                    MarginChanged?.Invoke(this);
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
        public int? LastRowDataSourceIndex => Rows.Count > 0 ? Rows[Rows.Count - 1].DataSourceIndex : (int?)null;

        /// <summary>
        /// Index of the last data row the summary adds up when the table shows no rows of its own.
        /// </summary>
        public int TableSummaryLastRowIndex { get; set; }

        /// <summary>
        /// True when the table's rows reach the last data row.
        /// </summary>
        public bool ShowsEndOfDataSource => DataProvider == null || LastRowDataSourceIndex >= DataProvider.Rows().Length - 1;

        public bool SummaryShouldVisible() => Summary.Visible && Columns.AllItems().Any(c => c.SummaryAvailable);

        public Dictionary<DataItem, SizeF> RealImageSizes { get; } = new Dictionary<DataItem, SizeF>();

        public TablePaintState PaintState
        {
            get { return paintState; }
            set
            {
                if (paintState != value)
                {
                    paintState = value;
                    StateChanged?.Invoke(this);
                }
            }
        }

        public string StateMessage { get; set; } = string.Empty;

        public string PaintStateTrace { get; set; } = string.Empty;

        public void ClearStateTraceMessage()
        {
            StateMessage = string.Empty;
            PaintStateTrace = string.Empty;
        }

        public void SetDataProvider(DataProvider dataProvider, int startRowDataSourceIndex = 0, bool keepColumns = false)
        {
            if (!keepColumns)
            {
                Columns.DisposeClearWithoutNotification();
            }
            Rows.DisposeClear();
            DataProvider = dataProvider;
            StartRowDataSourceIndex = startRowDataSourceIndex;
            DataProviderChanged?.Invoke(this);
        }

        /// <summary>
        /// Takes the default design for the columns' styles, margins, summary and final seperator.
        /// </summary>
        public void LoadDefaultDesign()
        {
            Design = PridaniaFactory.GetInstance<PridaniaPptServiceHost>().TableDefaultLayout;
            RowsMargin = Design.RowsMargin;
            ColumnsMargin = Design.ColumnsMargin;
            Summary.Visible = Design.SummaryVisible;
            Final.ShowFinalSeperator = Design.FinalSeperatorVisible;
        }

        public void PropertiesFromTable(Table source)
        {
            TableType = source.TableType;
            Design = source.Design;
            RowsMargin = source.RowsMargin;
            ColumnsMargin = source.ColumnsMargin;
            Summary.Visible = source.Summary.Visible;
            Final.ShowFinalSeperator = source.Final.ShowFinalSeperator;
        }

        /// <summary>
        /// The column widths after the table is widened (or narrowed) by <paramref name="delta"/> points, shared in proportion to the widths.
        /// </summary>
        public IEnumerable<RectangleF> CalculateResizedColumns(float delta)
        {
            var columns = Columns.AllItems();
            var total = columns.Sum(c => c.Adorner.Width);
            var left = Adorner.Left;
            foreach (var column in columns)
            {
                var width = total > 0 ? Math.Max(column.Adorner.Width + delta * column.Adorner.Width / total, 1f) : column.Adorner.Width;
                yield return new RectangleF(left, Adorner.Top, width, column.Adorner.Height);
                left += width + ColumnsMargin;
            }
        }

        public SameResult HasValidColumnHeaderShapePropertyValues(Shape shape) => Layout.ColumnHeaderStyle.DoHasSamePropertyValues(shape);

        public void ColumnHeaderStyleFromSource(Shape shape) => Layout.ColumnHeaderStyle.DoFromSource(shape);

        public void ColumnHeaderStyleToTarget(Shape shape) => Layout.ColumnHeaderStyle.DoToTarget(shape);

        public SameResult HasValidSeperatorShapePropertyValues(Shape shape) => Layout.SeperatorStyle.DoHasSamePropertyValues(shape);

        public SameResult HasValidSeperatorShapePropertyValues(Seperator seperator) => HasValidSeperatorShapePropertyValues(seperator.Shape);

        public SameResult HasValidSeperatorShapePropertyValues(SummarySeperatorShape seperator) => HasValidSeperatorShapePropertyValues(seperator.UnderlyingShape);

        public SameResult HasValidSeperatorShapePropertyValues(FinalSeperatorShape seperator) => HasValidSeperatorShapePropertyValues(seperator.UnderlyingShape);

        public void SeperatorStyleFromSource(Shape shape) => Layout.SeperatorStyle.DoFromSource(shape);

        public void SeperatorStyleToTarget(Shape shape) => Layout.SeperatorStyle.DoToTarget(shape);

        /// <summary>
        /// Measures the pictures the data provider holds as bytes, in points.
        /// </summary>
        public void CreatePickupShapesToGetRealImageSize()
        {
            RealImageSizes.Clear();
            foreach (var item in DataProvider.Rows().SelectMany(r => r).Where(i => i?.Value2IncludeParent is byte[]))
            {
                Execute.Call(() =>
                {
                    using (var stream = new MemoryStream((byte[])item.Value2IncludeParent))
                    using (var image = Image.FromStream(stream))
                    {
                        RealImageSizes[item] = new SizeF(image.Width * 72f / image.HorizontalResolution, image.Height * 72f / image.VerticalResolution);
                    }
                }, Execute.CatchMode.Silent);
            }
        }

        public void DestroyPickupShapesToGetRealImageSize()
        {
            RealImageSizes.Clear();
        }

        internal void RaisePainted(TablePaintMode paintMode)
        {
            Painted?.Invoke(this, new TablePaintedEventArgs(paintMode));
        }

        /// <summary>
        /// Leaves the table's shapes on the slide as plain shapes: their tags go and so does the bounding shape.
        /// </summary>
        public void Complete()
        {
            foreach (var shape in ModelShapes().Where(s => s != Adorner.BoundingShape && s.IsValid()))
            {
                shape.Tags.DeleteAllTags();
            }
            Adorner.BoundingShape.SafeDelete();
        }

        /// <summary>
        /// Deletes all shapes of the table from its slide.
        /// </summary>
        public void DeleteShapes()
        {
            foreach (var shape in ModelShapes().ToArray())
            {
                shape.SafeDelete();
            }
        }

        /// <summary>
        /// The shapes of the table: bounding, column, cell, summary and seperator shapes.
        /// </summary>
        internal IEnumerable<Shape> ModelShapes()
        {
            var shapes = new List<Shape> { Adorner.BoundingShape };
            shapes.AddRange(Columns.AllItems().Select(c => c.Adorner.BoundingShape));
            foreach (var cell in Cells().AllItems())
            {
                shapes.Add(cell.Adorner.BoundingShape.UnderlyingShape);
                if (cell.Adorner.HasContent)
                {
                    shapes.Add(cell.Adorner.ContentShapeGroup);
                    if (cell.Adorner.ContentShapeGroup.Type == Microsoft.Office.Core.MsoShapeType.msoGroup)
                    {
                        shapes.AddRange(cell.Adorner.ContentShapeGroup.GroupItems.Cast<Shape>());
                    }
                }
                shapes.Add(cell.Adorner.Seperator?.Shape);
            }
            shapes.Add(Summary.Adorner?.BoundingShape);
            shapes.AddRange(Summary.Cells.AllItems().Select(c => c.Adorner.BoundingShape));
            shapes.AddRange(Summary.Adorner?.Seperator?.Shapes.Select(s => s.UnderlyingShape) ?? Enumerable.Empty<Shape>());
            shapes.AddRange(Final.Shapes?.Select(s => s.UnderlyingShape) ?? Enumerable.Empty<Shape>());
            return shapes.Where(s => s != null).Distinct();
        }

        /// <summary>
        /// Tags the table's shapes as the presentation of a design keeps them, for <see cref="Converter.LibraryItemTableDesignConverter"/> to read the layout back.
        /// </summary>
        internal void SaveLayoutTags()
        {
            var columns = Columns.AllItems();
            for (int i = 0; i < columns.Count; i++)
            {
                var type = columns[i].GetType().FullName;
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
            var lines = Cells().AllItems().Select(c => c.Adorner.Seperator?.Shape).Concat(Final.Shapes?.Select(s => s.UnderlyingShape) ?? Enumerable.Empty<Shape>());
            foreach (var line in lines.Where(s => s != null))
            {
                new TableLayoutShapeTag { ColumnIndex = -1, ModelColumnTypeName = PridaniaPptElementTags.GridSeperator }.Save(line);
            }
            if (Summary.Adorner.BoundingShape != null)
            {
                new TableLayoutShapeTag { ColumnIndex = -1, ModelColumnTypeName = PridaniaPptElementTags.GridSummary }.Save(Summary.Adorner.BoundingShape);
            }
            foreach (var cell in Summary.Cells.AllItems().Where(c => c.Adorner?.BoundingShape != null))
            {
                new TableLayoutShapeTag { ColumnIndex = cell.Column.Index, ModelColumnTypeName = PridaniaPptElementTags.GridSummaryBoundingCell }.Save(cell.Adorner.BoundingShape);
            }
        }

        public void Dispose()
        {
            Columns.DisposeClear();
            Rows.Dispose();
            Summary.Dispose();
            Final.Dispose();
        }

        public override string ToString()
        {
            return $"Table {Id} on slide {SlideId}";
        }

    }
}
