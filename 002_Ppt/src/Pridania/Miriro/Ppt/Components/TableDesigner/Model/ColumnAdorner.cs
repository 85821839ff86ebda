using System;
using Microsoft.Office.Core;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Common.Model;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model
{
    /// <summary>
    /// The header shape of a column: it shows the caption in the table's column header style and gives the column its left and width.
    /// </summary>
    public class ColumnAdorner : IDisposable
    {
        public ColumnAdorner(int slideId, Column column, float left, float top)
        {
            Column = column ?? throw new ArgumentNullException(nameof(column));
            var slide = column.Table.Presentation.FindSlide(slideId);
            var shape = slide.Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, left, top, column.DefaultWidth, column.DefaultHeight);
            column.Table.ColumnHeaderStyleToTarget(shape);
            shape.TextFrame.TextRange.Text = column.Caption;
            shape.Tags.Add(PridaniaPptElementTags.Element, PridaniaPptElementTags.GridColumn);
            shape.Tags.Add(PridaniaPptElementTags.GridID, column.Table.Id);
            BoundingShape = shape;
            SetCoordinates(left, top, column.DefaultWidth, column.DefaultHeight);
        }

        public ColumnAdorner(int slideId, Column column, Shape boundingShape)
        {
            Column = column ?? throw new ArgumentNullException(nameof(column));
            BoundingShape = boundingShape ?? throw new ArgumentNullException(nameof(boundingShape));
            UpdateCoordinates();
        }

        public Column Column { get; private set; }

        public Shape BoundingShape { get; private set; }

        public int Id => BoundingShape.IsValid() ? BoundingShape.Id : -1;

        public float Left { get; private set; }

        public float Top { get; private set; }

        public float Width { get; private set; }

        public float Height { get; private set; }

        public bool IsBoundingShapeEqual(Shape shape) => shape != null && BoundingShape == shape;

        /// <summary>
        /// True when the header shape was moved or sized since the table was painted.
        /// </summary>
        public bool HasInvalidCoordinates()
        {
            return BoundingShape.IsValid()
                && CellAdorner.Differs(BoundingShape.Left, BoundingShape.Top, BoundingShape.Width, BoundingShape.Height, Left, Top, Width, Height);
        }

        /// <summary>
        /// Takes the header shape's coordinates as the column's.
        /// </summary>
        public void UpdateCoordinates()
        {
            Left = BoundingShape.Left;
            Top = BoundingShape.Top;
            Width = BoundingShape.Width;
            Height = BoundingShape.Height;
        }

        public void SetCoordinates(float left, float top, float width, float height)
        {
            BoundingShape.Left = Left = left;
            BoundingShape.Top = Top = top;
            BoundingShape.Width = Width = width;
            BoundingShape.Height = Height = height;
        }

        public void SetLeft(float left) => BoundingShape.Left = Left = left;

        public void SetTop(float top) => BoundingShape.Top = Top = top;

        public void SetWidth(float width) => BoundingShape.Width = Width = width;

        public void SetHeight(float height) => BoundingShape.Height = Height = height;

        /// <summary>
        /// Moves the header shape; true when its location changed.
        /// </summary>
        public bool SetLocation(float left, float top)
        {
            var changed = Math.Abs(BoundingShape.Left - left) > 0.001f || Math.Abs(BoundingShape.Top - top) > 0.001f;
            SetLeft(left);
            SetTop(top);
            return changed;
        }

        /// <summary>
        /// Deletes the header shape, when the column leaves the table.
        /// </summary>
        public void Remove()
        {
            BoundingShape.SafeDelete();
        }

        public void Dispose()
        {
            BoundingShape = null;
        }
    }
}
