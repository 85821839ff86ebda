/*
 * Draws a RAG cell as one styled marker at the content size, and treats two cells as alike when
 * their values parse to the same status.
 */
namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model.ColumnsInternal
{
    using Microsoft.Office.Core;
    using Pridania.Miriro.Common.Contribution.Models;
    using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
    using Slide = Microsoft.Office.Interop.PowerPoint.Slide;

    /// <summary>
    /// Cell of a RAG column: a marker in the color of the status, with the status character when the column shows it.
    /// </summary>
    public class RagColumnCellAdorner : CellAdorner
    {
        public RagColumnCellAdorner(Cell parent)
            : base(parent)
        {
        }

        protected override Shape CreateContentShapes(Slide slide, DataItem value)
        {
            var column = (RagColumn)this.Parent.Column;
            this.ContentSize(this.BoundingShape.Width, out float width, out float height);
            var style = column.Layout?.ContentStyle1;
            // The marker uses the AutoShapeType of the first content style only when that style
            // sets one; otherwise it is an oval.
            var type = style != null && style.HasValue("AutoShapeType") ? style.AutoShapeType : MsoAutoShapeType.msoShapeOval;
            var shape = slide.Shapes.AddShape(type, this.BoundingShape.Left, this.BoundingShape.Top, width, height);
            column.DoContentShape1ShapeLayout(shape);
            shape.Width = width;
            shape.Height = height;
            var character = column.BuildSummaryText(shape, value);
            // The summary text is built either way but shown only when ShowCharacter is on.
            shape.TextFrame.TextRange.Text = column.ShowCharacter ? character : string.Empty;
            return shape;
        }

        public override bool SameState(CellAdorner adorner)
        {
            // Compares parsed statuses, not raw text, so values whose text differs but parse to
            // the same status count as equal; a null adorner never does.
            return adorner != null
                && RagColumn.ParseRagStatus(this.Parent.DataBoundValue()?.DisplayValue) == RagColumn.ParseRagStatus(adorner.Parent.DataBoundValue()?.DisplayValue);
        }
    }
}
