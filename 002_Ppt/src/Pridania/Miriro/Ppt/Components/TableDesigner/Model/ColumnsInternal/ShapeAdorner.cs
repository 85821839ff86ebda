/*
 * Draws a trend cell as a right-arrow autoshape at the cell's bounding shape, sized from the
 * bounding width, then styled and labeled by the cell's TrendColumn. SameState decides whether two
 * cells show the same arrow by comparing only the directions parsed from their display values.
 */
namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model.ColumnsInternal
{
    using Microsoft.Office.Core;
    using Pridania.Miriro.Common.Contribution.Models;
    using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
    using Slide = Microsoft.Office.Interop.PowerPoint.Slide;

    /// <summary>
    /// Cell of a trend column: an arrow turned up, straight or down and colored after the direction.
    /// </summary>
    public class ShapeAdorner : CellAdorner
    {
        public ShapeAdorner(Cell parent)
            : base(parent)
        {
        }

        protected override Shape CreateContentShapes(Slide slide, DataItem value)
        {
            // The cast throws InvalidCastException if the cell's column is not a TrendColumn.
            var column = (TrendColumn)this.Parent.Column;
            // Both width and height come from the bounding shape's width alone.
            this.ContentSize(this.BoundingShape.Width, out float width, out float height);
            var shape = slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRightArrow, this.BoundingShape.Left, this.BoundingShape.Top, width, height);
            column.DoContentShape1ShapeLayout(shape);
            // Width and height are set again after the column's layout, so the arrow ends up with
            // the ContentSize result whatever that layout changed.
            shape.Width = width;
            shape.Height = height;
            column.BuildSummaryText(shape, value);
            return shape;
        }

        public override bool SameState(CellAdorner adorner)
        {
            // A null adorner gives false. A null bound value passes a null display value to
            // ParseDirection on that side.
            return adorner != null
                && TrendColumn.ParseDirection(this.Parent.DataBoundValue()?.DisplayValue) == TrendColumn.ParseDirection(adorner.Parent.DataBoundValue()?.DisplayValue);
        }
    }
}
