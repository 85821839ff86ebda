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
            Parent = parent ?? throw new ArgumentNullException(nameof(parent));
            var column = parent.Column;
            IsBoundingShapeOwner = !(IsGroupedColumnAndPreviousValueIsEqual() && IsNotFirstVisualRow());

            if (!IsBoundingShapeOwner)
            {
                owner = Table.Rows.PreviousRow(parent.Row).Cells[parent.Index].Adorner;
                owner = owner.owner ?? owner;
                BoundingShape = owner.BoundingShape.UnderlyingShape != null
                    ? new CellAdornerPptBoundingShape(this, owner.BoundingShape.UnderlyingShape)
                    : owner.BoundingShape;
                StoreCoordinates();
                return;
            }

            left = column.Adorner.Left;
            width = column.Adorner.Width;
            top = InitialTop();
            height = column.IsContentColumn ? Math.Max(column.DefaultHeight, column.ContentHeight) : column.DefaultHeight;
            var slide = Table.Presentation.FindSlide(Table.SlideId);

            if (SupportsCaptionInCellBounding)
            {
                var shape = slide.Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, left, top, width, height);
                column.DoBoundingShapeLayout(shape);
                shape.Left = left;
                shape.Top = top;
                shape.Width = width;
                shape.Height = height;
                Tag(shape, PridaniaPptElementTags.GridCell);
                shape.TextFrame.TextRange.Text = column.BuildSummaryText(shape, Parent.DataBoundValue());
                BoundingShape = new CellAdornerPptBoundingShape(this, shape);
            }
            else
            {
                BoundingShape = new CellAdornerVirtualBoundingShape(left, top, width, height);
                ContentShapeGroup = CreateContentShapes(slide, Parent.DataBoundValue());
                if (ContentShapeGroup != null)
                {
                    Tag(ContentShapeGroup, PridaniaPptElementTags.GridCellContentGroup);
                    AdjustContentShapes();
                }
            }

            if (column.Configuration?.ShowSeperator == true)
            {
                Seperator = new Seperator(this);
            }
        }

        public Cell Parent { get; private set; }

        public Table Table => Parent.Table;

        public CellAdornerBoundingShape BoundingShape { get; private set; }

        public int BoundingShapeId => BoundingShape?.UnderlyingShape.IsValid() == true ? BoundingShape.Id : -1;

        /// <summary>
        /// False for a cell that shares the bounding shape of the grouped cell above.
        /// </summary>
        public bool IsBoundingShapeOwner { get; private set; }

        /// <summary>
        /// The content shape (or group of content shapes) of a content column's cell; null for other cells.
        /// </summary>
        public Shape ContentShapeGroup { get; private set; }

        public bool HasContent => ContentShapeGroup != null;

        public Seperator Seperator { get; private set; }

        /// <summary>
        /// True when the cell's text is written into its bounding shape (all but content columns).
        /// </summary>
        public virtual bool SupportsCaptionInCellBounding => !Parent.Column.IsContentColumn;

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
            shape.Tags.Add(PridaniaPptElementTags.GridID, Table.Id);
        }

        /// <summary>
        /// Groups the two content shapes of a cell (as its first and second content shape).
        /// </summary>
        protected Shape GroupContent(Slide slide, Shape content1, Shape content2)
        {
            Tag(content1, PridaniaPptElementTags.GridCellContent1);
            Tag(content2, PridaniaPptElementTags.GridCellContent2);
            return slide.Shapes.Range(new[] { content1.Name, content2.Name }).Group();
        }

        /// <summary>
        /// Width and height the content shapes take in a cell of the given width.
        /// </summary>
        protected void ContentSize(float cellWidth, out float w, out float h)
        {
            var column = Parent.Column;
            w = column.ContentWidthFlexible ? cellWidth : Math.Min(column.ContentWidth, cellWidth);
            h = column.ContentHeight;
        }

        private float InitialTop()
        {
            if (IsFirstVisualRow())
            {
                return Table.Columns.AllItems().Max(c => c.Adorner.Top + c.Adorner.Height) + Table.RowsMargin;
            }

            var previousRow = Table.Rows.PreviousRow(Parent.Row);
            var cell = previousRow.Cells.MaxBoundingShapeBottomCell(c => c.Column.GroupingMode == GroupingMode.NoGrouping)
                       ?? previousRow.Cells.MaxBoundingShapeBottomCell();
            return cell.Adorner.BoundingShape.Coordinates.Bottom() + Table.RowsMargin;
        }

        public void SetCoordinates(float left, float top, float width, float height)
        {
            BoundingShape.UpdateCoordinates(left, top, width, height);
            StoreCoordinates();
            AdjustContentShapes();
            (owner ?? this).AdjustSeperator();
        }

        public void SetContentWidth(float width)
        {
            if (HasContent)
            {
                ContentShapeGroup.Width = width;
                AdjustContentShapes();
            }
        }

        /// <summary>
        /// Centers the content shapes in the bounding shape.
        /// </summary>
        public void AdjustContentShapes()
        {
            if (!HasContent)
            {
                return;
            }

            var bounds = BoundingShape.Coordinates;
            ContentShapeGroup.Left = bounds.Left() + (bounds.Width() - ContentShapeGroup.Width) / 2;
            ContentShapeGroup.Top = bounds.Top() + (bounds.Height() - ContentShapeGroup.Height) / 2;
            StoreContentCoordinates();
        }

        public void AdjustSeperator()
        {
            Seperator?.Adjust();
        }

        /// <summary>
        /// Takes the coordinates of the shapes as they are now as the valid ones.
        /// </summary>
        public void UpdateCoordinates()
        {
            StoreCoordinates();
            if (HasContent)
            {
                StoreContentCoordinates();
            }
        }

        private void StoreCoordinates()
        {
            left = BoundingShape.Left;
            top = BoundingShape.Top;
            width = BoundingShape.Width;
            height = BoundingShape.Height;
        }

        private void StoreContentCoordinates()
        {
            contentLeft = ContentShapeGroup.Left;
            contentTop = ContentShapeGroup.Top;
            contentWidth = ContentShapeGroup.Width;
            contentHeight = ContentShapeGroup.Height;
        }

        /// <summary>
        /// True when the cell's bounding or content shape was moved or sized since the table was painted.
        /// </summary>
        public bool HasInvalidCoordinates()
        {
            if (IsBoundingShapeOwner && BoundingShape.UnderlyingShape.IsValid()
                && Differs(BoundingShape.Left, BoundingShape.Top, BoundingShape.Width, BoundingShape.Height, left, top, width, height))
            {
                return true;
            }

            return HasContent && ContentShapeGroup.IsValid()
                && Differs(ContentShapeGroup.Left, ContentShapeGroup.Top, ContentShapeGroup.Width, ContentShapeGroup.Height, contentLeft, contentTop, contentWidth, contentHeight);
        }

        private static bool Differs(float l1, float t1, float w1, float h1, float l2, float t2, float w2, float h2)
        {
            return Math.Abs(l1 - l2) > 0.01f || Math.Abs(t1 - t2) > 0.01f || Math.Abs(w1 - w2) > 0.01f || Math.Abs(h1 - h2) > 0.01f;
        }

        public bool IsBoundingShapeEqual(Shape shape)
        {
            return shape != null && BoundingShape?.IsEqualShape(shape) == true;
        }

        public bool IsContentShapeGroupEqual(Shape shape)
        {
            return shape != null && ContentShapeGroup == shape;
        }

        public bool IsContentShapeGroupEqual(int shapeId)
        {
            return HasContent && ContentShapeGroup.IsValid() && ContentShapeGroup.Id == shapeId;
        }

        /// <summary>
        /// True when the shape is the content shape at the (0-based) index.
        /// </summary>
        public bool IsContentShapeChildEqual(int index, Shape shape)
        {
            return shape != null && CloneContenShapeChild(index) == shape;
        }

        public bool IsContentShapeChildEqual(int index, int shapeId)
        {
            var child = CloneContenShapeChild(index);
            return child != null && child.Id == shapeId;
        }

        public bool IsContentShapeGroupOrContentChildEqual(Shape shape)
        {
            return IsContentShapeGroupEqual(shape) || IsContentShapeChildEqual(0, shape) || IsContentShapeChildEqual(1, shape);
        }

        /// <summary>
        /// The content shape at the (0-based) index: an item of the content group, or the single content shape for index 0.
        /// </summary>
        public Shape CloneContenShapeChild(int index)
        {
            if (!HasContent || !ContentShapeGroup.IsValid())
            {
                return null;
            }

            if (ContentShapeGroup.Type == MsoShapeType.msoGroup)
            {
                return index < ContentShapeGroup.GroupItems.Count ? ContentShapeGroup.GroupItems[index + 1] : null;
            }

            return index == 0 ? ContentShapeGroup : null;
        }

        public bool IsFirstVisualRow()
        {
            return Parent.Row.Index == 0;
        }

        public bool IsNotFirstVisualRow()
        {
            return !IsFirstVisualRow();
        }

        public bool PreviousValueIsEqual()
        {
            return ValueIsEqual(Parent.Row.DataSourceIndex - 1);
        }

        public bool NextValueIsEqual()
        {
            return ValueIsEqual(Parent.Row.DataSourceIndex + 1);
        }

        public bool IsGroupedColumnAndPreviousValueIsEqual()
        {
            return Parent.Column.GroupingMode != GroupingMode.NoGrouping && PreviousValueIsEqual();
        }

        public bool IsGroupedColumnAndNextValueIsEqual()
        {
            return Parent.Column.GroupingMode != GroupingMode.NoGrouping && NextValueIsEqual();
        }

        /// <summary>
        /// Compares the cell's value with the one of the data row at the index: the same merged Excel range for Excel grouping, else the same text.
        /// </summary>
        private bool ValueIsEqual(int dataRowIndex)
        {
            var rows = Table.DataProvider.Rows();
            if (dataRowIndex < 0 || dataRowIndex >= rows.Length)
            {
                return false;
            }

            var value = Parent.DataBoundValue();
            var other = rows[dataRowIndex][Parent.Column.DataSourceIndex];
            if (Parent.Column.GroupingMode == GroupingMode.ExcelGrouping)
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
            if (IsBoundingShapeOwner)
            {
                BoundingShape?.Delete();
            }
            ContentShapeGroup.SafeDelete();
            ContentShapeGroup = null;
            Seperator?.Remove();
        }

        public virtual void Dispose()
        {
            BoundingShape?.Dispose();
            Seperator?.Dispose();
            ContentShapeGroup = null;
        }
    }
}
