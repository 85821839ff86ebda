/*
 * Draws a summary cell's text box on the table's slide as soon as it is constructed. The box is
 * styled from the column and tagged with its element kind and the table's id. The adorner
 * remembers the rectangle it placed the box at, so a later move or resize can be detected. Remove
 * deletes the box from the slide, while Dispose only drops the reference to it.
 */
using System;
using Microsoft.Office.Core;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Common.Model;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model
{
    /// <summary>
    /// The bounding shape of a summary cell, drawn in its column's summary style; it shows the column's summary text.
    /// </summary>
    public class SummaryCellAdorner : IDisposable
    {
        private readonly float left;
        private readonly float top;
        private readonly float width;
        private readonly float height;

        public SummaryCellAdorner(SummaryCell parent, float left, float top, float width, float height)
        {
            Parent = parent ?? throw new ArgumentNullException(nameof(parent));
            var table = parent.Table;
            var shape = table.Presentation.FindSlide(table.SlideId).Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, left, top, width, height);
            parent.Column.SummaryBoundingShapeToTarget(shape);
            // The requested rectangle is written after the column style is applied, so these four
            // values are the box's final geometry and the baseline that HasInvalidCoordinates
            // compares against.
            shape.Left = this.left = left;
            shape.Top = this.top = top;
            shape.Width = this.width = width;
            shape.Height = this.height = height;
            shape.Tags.Add(PridaniaPptElementTags.Element, PridaniaPptElementTags.GridSummaryBoundingCell);
            shape.Tags.Add(PridaniaPptElementTags.GridID, table.Id);
            BoundingShape = shape;
        }

        public SummaryCell Parent { get; private set; }

        public Shape BoundingShape { get; private set; }

        /// <summary>
        /// -1 is returned whenever IsValid rejects the shape, so callers can compare ids without
        /// reading Id from a removed shape.
        /// </summary>
        public int BoundingShapeId => BoundingShape.IsValid() ? BoundingShape.Id : -1;

        /// <summary>
        /// A null argument never matches, even after Remove or Dispose has set BoundingShape to
        /// null.
        /// </summary>
        public bool IsBoundingShapeEqual(Shape shape) => shape != null && BoundingShape == shape;

        /// <summary>
        /// True when the bounding shape was moved or sized since the summary was drawn.
        /// </summary>
        public bool HasInvalidCoordinates()
        {
            // A shape that IsValid rejects counts as unmoved, so this returns false rather than
            // reporting a deleted box.
            return BoundingShape.IsValid()
                && CellAdorner.Differs(BoundingShape.Left, BoundingShape.Top, BoundingShape.Width, BoundingShape.Height, left, top, width, height);
        }

        /// <summary>
        /// Deletes the bounding shape.
        /// </summary>
        public void Remove()
        {
            BoundingShape.SafeDelete();
            BoundingShape = null;
        }

        public void Dispose()
        {
            // The text box stays on the slide; Summary.Clear calls Remove first when the box must
            // go.
            BoundingShape = null;
        }
    }
}
