/*
 * Draws a progressbar cell as two rectangles from the bounding shape's corner and returns them
 * grouped. The bar spans the full content width and holds the summary text; the filling lies over
 * it.
 */
namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model.ColumnsInternal
{
    using System;
    using Microsoft.Office.Core;
    using Pridania.Miriro.Common.Contribution.Models;
    using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
    using Slide = Microsoft.Office.Interop.PowerPoint.Slide;

    /// <summary>
    /// Cell of a progressbar column: the bar (first content shape, with the formatted value) and its filling as long as the share (0 to 1) the value gives.
    /// </summary>
    public class ProgressbarColumnCellAdorner : CellAdorner
    {
        public ProgressbarColumnCellAdorner(Cell parent)
            : base(parent)
        {
        }

        protected override Shape CreateContentShapes(Slide slide, DataItem value)
        {
            var column = (ProgressbarColumn)this.Parent.Column;
            this.ContentSize(this.BoundingShape.Width, out float width, out float height);
            // Clamped to 0..1, so a content width of 80 and a value of 0.25 give a 20-wide
            // filling, and 1.5 fills all 80.
            float share = (float)Math.Max(0d, Math.Min(1d, value.TryGetConvertedValue<double>(0d)));
            float left = this.BoundingShape.Left;
            float top = this.BoundingShape.Top;

            var bar = slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, left, top, width, height);
            column.DoContentShape1ShapeLayout(bar);
            bar.Width = width;
            bar.Height = height;
            bar.TextFrame.TextRange.Text = column.BuildSummaryText(bar, value);

            // Added after the bar, so it lies above it in z-order.
            var filling = slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, left, top, width * share, height);
            column.DoContentShape2ShapeLayout(filling);
            // Reapplied after the layout call so the filling keeps the share-based width.
            filling.Width = width * share;
            filling.Height = height;

            return this.GroupContent(slide, bar, filling);
        }
    }
}
