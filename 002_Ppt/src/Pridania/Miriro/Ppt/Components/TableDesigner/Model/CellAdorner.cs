using System;
using System.Linq;
using Microsoft.Office.Core;
using Pridania.Miriro.Common.Contribution.Models;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Common.Model;
using Pridania.Miriro.Ppt.Components.TableDesigner.Model.ColumnsInternal;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using Slide = Microsoft.Office.Interop.PowerPoint.Slide;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model
{
    /// <summary>
    /// The shapes drawn for a cell: its bounding shape with the cell's text, or for content columns the content shapes (marker, bar, ball) within a virtual bounding shape, and the seperator under it.
    /// A cell of a grouped column whose value equals the one above shares that cell's bounding shape and owns none.
    /// </summary>
    public class CellAdorner : IDisposable
    {
        private float left;
        private float top;
        private float width;
        private float height;
        private float contentLeft;
        private float contentTop;
        private float contentWidth;
        private float contentHeight;
        private readonly CellAdorner owner;

        public CellAdorner(Cell parent)
        {
            this.Parent = parent ?? throw new ArgumentNullException(nameof(parent));
            var column = parent.Column;
            this.IsBoundingShapeOwner = !(this.IsGroupedColumnAndPreviousValueIsEqual() && this.IsNotFirstVisualRow());

            if (!this.IsBoundingShapeOwner)
            {
                this.owner = this.Table.Rows.PreviousRow(parent.Row).Cells[parent.Index].Adorner;
                this.owner = this.owner.owner ?? this.owner;
                this.BoundingShape = this.owner.BoundingShape.UnderlyingShape != null
                    ? new CellAdornerPptBoundingShape(this, this.owner.BoundingShape.UnderlyingShape)
                    : this.owner.BoundingShape;
                this.StoreCoordinates();
                return;
            }

            this.left = column.Adorner.Left;
            this.width = column.Adorner.Width;
            this.top = this.InitialTop();
            this.height = column.IsContentColumn ? Math.Max(column.DefaultHeight, column.ContentHeight) : column.DefaultHeight;
            var slide = this.Table.Presentation.FindSlide(this.Table.SlideId);

            if (this.SupportsCaptionInCellBounding)
            {
                var shape = slide.Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, this.left, this.top, this.width, this.height);
                column.DoBoundingShapeLayout(shape);
                shape.Left = this.left;
                shape.Top = this.top;
                shape.Width = this.width;
                shape.Height = this.height;
                this.Tag(shape, PridaniaPptElementTags.GridCell);
                shape.TextFrame.TextRange.Text = column.BuildSummaryText(shape, this.Parent.DataBoundValue());
                this.BoundingShape = new CellAdornerPptBoundingShape(this, shape);
            }
            else
            {
                this.BoundingShape = new CellAdornerVirtualBoundingShape(this.left, this.top, this.width, this.height);
                this.ContentShapeGroup = this.CreateContentShapes(slide, this.Parent.DataBoundValue());
                if (this.ContentShapeGroup != null)
                {
                    this.Tag(this.ContentShapeGroup, PridaniaPptElementTags.GridCellContentGroup);
                    this.AdjustContentShapes();
                }
            }

            if (column.Configuration?.ShowSeperator == true)
            {
                this.Seperator = new Seperator(this);
            }
        }

        public Cell Parent { get; private set; }

        public Table Table => this.Parent.Table;

        public CellAdornerBoundingShape BoundingShape { get; private set; }

        public int BoundingShapeId => this.BoundingShape?.UnderlyingShape.IsValid() == true ? this.BoundingShape.Id : -1;

        /// <summary>
        /// False for a cell that shares the bounding shape of the grouped cell above.
        /// </summary>
        public bool IsBoundingShapeOwner { get; private set; }

        /// <summary>
        /// The content shape (or group of content shapes) of a content column's cell; null for other cells.
        /// </summary>
        public Shape ContentShapeGroup { get; private set; }

        public bool HasContent => this.ContentShapeGroup != null;

        public Seperator Seperator { get; private set; }

        /// <summary>
        /// True when the cell's text is written into its bounding shape (all but content columns).
        /// </summary>
        public virtual bool SupportsCaptionInCellBounding => !this.Parent.Column.IsContentColumn;

        /// <summary>
        /// Draws the content shapes of a content column's cell for the value; the base draws none.
        /// </summary>
        protected virtual Shape CreateContentShapes(Slide slide, DataItem value)
        {
            return null;
        }

        /// <summary>
        /// Tags a shape of the cell with its element name and the table's id.
        /// </summary>
        protected void Tag(Shape shape, string element)
        {
            shape.Tags.Add(PridaniaPptElementTags.Element, element);
            shape.Tags.Add(PridaniaPptElementTags.GridID, this.Table.Id);
        }

        /// <summary>
        /// Groups the two content shapes of a cell (as its first and second content shape).
        /// </summary>
        protected Shape GroupContent(Slide slide, Shape content1, Shape content2)
        {
            this.Tag(content1, PridaniaPptElementTags.GridCellContent1);
            this.Tag(content2, PridaniaPptElementTags.GridCellContent2);
            return slide.Shapes.Range(new[] { content1.Name, content2.Name }).Group();
        }

        /// <summary>
        /// Width and height the content shapes take in a cell of the given width.
        /// </summary>
        protected void ContentSize(float cellWidth, out float w, out float h)
        {
            var column = this.Parent.Column;
            w = column.ContentWidthFlexible ? cellWidth : Math.Min(column.ContentWidth, cellWidth);
            h = column.ContentHeight;
        }

        private float InitialTop()
        {
            if (this.IsFirstVisualRow())
            {
                return this.Table.Columns.AllItems().Max(c => c.Adorner.Top + c.Adorner.Height) + this.Table.RowsMargin;
            }

            var previousRow = this.Table.Rows.PreviousRow(this.Parent.Row);
            var cell = previousRow.Cells.MaxBoundingShapeBottomCell(c => c.Column.GroupingMode == GroupingMode.NoGrouping)
                       ?? previousRow.Cells.MaxBoundingShapeBottomCell();
            return cell.Adorner.BoundingShape.Coordinates.Bottom() + this.Table.RowsMargin;
        }

        public void SetCoordinates(float left, float top, float width, float height)
        {
            this.BoundingShape.UpdateCoordinates(left, top, width, height);
            this.StoreCoordinates();
            this.AdjustContentShapes();
            (this.owner ?? this).AdjustSeperator();
        }

        public void SetContentWidth(float width)
        {
            if (this.HasContent)
            {
                this.ContentShapeGroup.Width = width;
                this.AdjustContentShapes();
            }
        }

        /// <summary>
        /// Centers the content shapes in the bounding shape.
        /// </summary>
        public void AdjustContentShapes()
        {
            if (!this.HasContent)
            {
                return;
            }

            var bounds = this.BoundingShape.Coordinates;
            this.ContentShapeGroup.Left = bounds.Left() + (bounds.Width() - this.ContentShapeGroup.Width) / 2;
            this.ContentShapeGroup.Top = bounds.Top() + (bounds.Height() - this.ContentShapeGroup.Height) / 2;
            this.StoreContentCoordinates();
        }

        public void AdjustSeperator()
        {
            this.Seperator?.Adjust();
        }

        /// <summary>
        /// Takes the coordinates of the shapes as they are now as the valid ones.
        /// </summary>
        public void UpdateCoordinates()
        {
            this.StoreCoordinates();
            if (this.HasContent)
            {
                this.StoreContentCoordinates();
            }
        }

        private void StoreCoordinates()
        {
            this.left = this.BoundingShape.Left;
            this.top = this.BoundingShape.Top;
            this.width = this.BoundingShape.Width;
            this.height = this.BoundingShape.Height;
        }

        private void StoreContentCoordinates()
        {
            this.contentLeft = this.ContentShapeGroup.Left;
            this.contentTop = this.ContentShapeGroup.Top;
            this.contentWidth = this.ContentShapeGroup.Width;
            this.contentHeight = this.ContentShapeGroup.Height;
        }

        /// <summary>
        /// True when the cell's bounding or content shape was moved or sized since the table was painted.
        /// </summary>
        public bool HasInvalidCoordinates()
        {
            if (this.IsBoundingShapeOwner && this.BoundingShape.UnderlyingShape.IsValid()
                && Differs(this.BoundingShape.Left, this.BoundingShape.Top, this.BoundingShape.Width, this.BoundingShape.Height, this.left, this.top, this.width, this.height))
            {
                return true;
            }

            return this.HasContent && this.ContentShapeGroup.IsValid()
                && Differs(this.ContentShapeGroup.Left, this.ContentShapeGroup.Top, this.ContentShapeGroup.Width, this.ContentShapeGroup.Height, this.contentLeft, this.contentTop, this.contentWidth, this.contentHeight);
        }

        internal static bool Differs(float l1, float t1, float w1, float h1, float l2, float t2, float w2, float h2)
        {
            return Math.Abs(l1 - l2) > 0.01f || Math.Abs(t1 - t2) > 0.01f || Math.Abs(w1 - w2) > 0.01f || Math.Abs(h1 - h2) > 0.01f;
        }

        public bool IsBoundingShapeEqual(Shape shape)
        {
            return shape != null && this.BoundingShape?.IsEqualShape(shape) == true;
        }

        public bool IsContentShapeGroupEqual(Shape shape)
        {
            return shape != null && this.ContentShapeGroup == shape;
        }

        public bool IsContentShapeGroupEqual(int shapeId)
        {
            return this.HasContent && this.ContentShapeGroup.IsValid() && this.ContentShapeGroup.Id == shapeId;
        }

        /// <summary>
        /// True when the shape is the content shape at the (0-based) index.
        /// </summary>
        public bool IsContentShapeChildEqual(int index, Shape shape)
        {
            return shape != null && this.CloneContenShapeChild(index) == shape;
        }

        public bool IsContentShapeChildEqual(int index, int shapeId)
        {
            var child = this.CloneContenShapeChild(index);
            return child != null && child.Id == shapeId;
        }

        public bool IsContentShapeGroupOrContentChildEqual(Shape shape)
        {
            return this.IsContentShapeGroupEqual(shape) || this.IsContentShapeChildEqual(0, shape) || this.IsContentShapeChildEqual(1, shape);
        }

        /// <summary>
        /// The content shape at the (0-based) index: an item of the content group, or the single content shape for index 0.
        /// </summary>
        public Shape CloneContenShapeChild(int index)
        {
            if (!this.HasContent || !this.ContentShapeGroup.IsValid())
            {
                return null;
            }

            if (this.ContentShapeGroup.Type == MsoShapeType.msoGroup)
            {
                return index < this.ContentShapeGroup.GroupItems.Count ? this.ContentShapeGroup.GroupItems[index + 1] : null;
            }

            return index == 0 ? this.ContentShapeGroup : null;
        }

        public bool IsFirstVisualRow()
        {
            return this.Parent.Row.Index == 0;
        }

        public bool IsNotFirstVisualRow()
        {
            return !this.IsFirstVisualRow();
        }

        public bool PreviousValueIsEqual()
        {
            return this.ValueIsEqual(this.Parent.Row.DataSourceIndex - 1);
        }

        public bool NextValueIsEqual()
        {
            return this.ValueIsEqual(this.Parent.Row.DataSourceIndex + 1);
        }

        public bool IsGroupedColumnAndPreviousValueIsEqual()
        {
            return this.Parent.Column.GroupingMode != GroupingMode.NoGrouping && this.PreviousValueIsEqual();
        }

        public bool IsGroupedColumnAndNextValueIsEqual()
        {
            return this.Parent.Column.GroupingMode != GroupingMode.NoGrouping && this.NextValueIsEqual();
        }

        /// <summary>
        /// Compares the cell's value with the one of the data row at the index: the same merged Excel range for Excel grouping, else the same text.
        /// </summary>
        private bool ValueIsEqual(int dataRowIndex)
        {
            var rows = this.Table.DataProvider.Rows();
            if (dataRowIndex < 0 || dataRowIndex >= rows.Length)
            {
                return false;
            }

            var value = this.Parent.DataBoundValue();
            var other = rows[dataRowIndex][this.Parent.Column.DataSourceIndex];
            if (this.Parent.Column.GroupingMode == GroupingMode.ExcelGrouping)
            {
                return value.IsMerged && other.IsMerged && value.MergeSource == other.MergeSource;
            }

            return value.DisplayValue == other.DisplayValue;
        }

        /// <summary>
        /// True when the other cell is drawn in the same way (same format state) as this one.
        /// </summary>
        public virtual bool SameState(CellAdorner adorner)
        {
            return adorner != null;
        }

        /// <summary>
        /// Deletes the shapes the cell owns.
        /// </summary>
        public void Remove()
        {
            if (this.IsBoundingShapeOwner)
            {
                this.BoundingShape?.Delete();
            }
            this.ContentShapeGroup.SafeDelete();
            this.ContentShapeGroup = null;
            this.Seperator?.Remove();
        }

        public virtual void Dispose()
        {
            this.BoundingShape?.Dispose();
            this.Seperator?.Dispose();
            this.ContentShapeGroup = null;
        }
    }
}
