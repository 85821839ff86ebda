/*
 * Draws one harvey ball per cell at the bounding shape's corner and content size, and returns the
 * circle and pie grouped.
 */
namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model.ColumnsInternal
{
    using System;
    using Microsoft.Office.Core;
    using Pridania.Miriro.Common.Contribution.Models;
    using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
    using Slide = Microsoft.Office.Interop.PowerPoint.Slide;

    /// <summary>
    /// Cell of a harvey ball column: a circle (first content shape) and the pie over it that fills the share (0 to 1) the value gives, clockwise from the top.
    /// </summary>
    public class HarveyBallColumnCellAdorner : CellAdorner
    {
        public HarveyBallColumnCellAdorner(Cell parent)
            : base(parent)
        {
        }

        protected override Shape CreateContentShapes(Slide slide, DataItem value)
        {
            var column = (HarveyBallColumn)this.Parent.Column;
            this.ContentSize(this.BoundingShape.Width, out float width, out float height);
            // Clamps the converted value into 0..1, so 1.3 draws a full ball and -0.2 an empty
            // one.
            float share = (float)Math.Max(0d, Math.Min(1d, value.TryGetConvertedValue<double>(0d)));
            float left = this.BoundingShape.Left;
            float top = this.BoundingShape.Top;

            var circle = slide.Shapes.AddShape(MsoAutoShapeType.msoShapeOval, left, top, width, height);
            column.DoContentShape1ShapeLayout(circle);
            // Size is set again after the layout call, so the shape keeps the content size
            // whatever the layout applied.
            circle.Width = width;
            circle.Height = height;

            var pie = slide.Shapes.AddShape(MsoAutoShapeType.msoShapePie, left, top, width, height);
            column.DoContentShape2ShapeLayout(pie);
            pie.Width = width;
            pie.Height = height;
            if (pie.Adjustments.Count >= 2)
            {
                pie.Adjustments[1] = 270f;
                // Angles start at 270: a share of 0.25 gives (270 + 90) % 360 = 0, and 0.5 gives
                // 90. A full share would also yield 270, equal to the start, so 269.99 is used
                // instead.
                pie.Adjustments[2] = share >= 1f ? 269.99f : (270f + 360f * share) % 360f;
            }

            return this.GroupContent(slide, circle, pie);
        }
    }
}
