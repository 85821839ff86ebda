/*
 * Wraps one summary seperator line with its summary and column. It keeps the left, top and width
 * the line had when it was wrapped, so a later move of the line can be detected.
 */
using Pridania.Miriro.Common.Extensions.Ppt;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model
{
    /// <summary>
    /// The seperator line under the summary cell of one column.
    /// </summary>
    public class SummarySeperatorShape
    {
        private readonly float left;
        private readonly float top;
        private readonly float width;

        public SummarySeperatorShape(Summary owner, Column column, Shape underlyingShape)
        {
            Owner = owner;
            Column = column;
            UnderlyingShape = underlyingShape;
            // Read from the shape right after it was drawn, these values are the baseline for
            // HasInvalidCoordinates; the height is not kept.
            left = underlyingShape.Left;
            top = underlyingShape.Top;
            width = underlyingShape.Width;
        }

        public Summary Owner { get; private set; }

        public Column Column { get; private set; }

        public Shape UnderlyingShape { get; private set; }

        public bool IsEqualShape(Shape shape) => UnderlyingShape == shape;

        /// <summary>
        /// A line that IsValid rejects counts as unmoved, so a deleted line is not reported as
        /// moved.
        /// </summary>
        public bool HasInvalidCoordinates() => UnderlyingShape.IsValid() && Seperator.IsMoved(UnderlyingShape, left, top, width);
    }
}
