/*
 * Wraps the line shape drawn under one column and records its left, top and width when it is
 * built. Later checks compare the live shape against that snapshot through Seperator.IsMoved.
 */
using Pridania.Miriro.Common.Extensions.Ppt;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model
{
    /// <summary>
    /// The part of the final seperator line under one column.
    /// </summary>
    public class FinalSeperatorShape
    {
        /// <summary>
        /// The snapshot of the line's position is never updated after construction.
        /// </summary>
        private readonly float left;
        private readonly float top;
        private readonly float width;

        public FinalSeperatorShape(Column column, Shape underlyingShape)
        {
            Column = column;
            UnderlyingShape = underlyingShape;
            left = underlyingShape.Left;
            top = underlyingShape.Top;
            width = underlyingShape.Width;
        }

        public Column Column { get; private set; }

        public Table Table => Column.Table;

        public Shape UnderlyingShape { get; private set; }

        public bool IsEqualShape(Shape shape) => UnderlyingShape == shape;

        /// <summary>
        /// IsValid is checked first, so a deleted shape gives false rather than its Id being read.
        /// </summary>
        public bool IsEqualShape(int shapeId) => UnderlyingShape.IsValid() && UnderlyingShape.Id == shapeId;

        /// <summary>
        /// An invalid shape counts as not moved. Height is not compared. For example, a recorded
        /// top of 100 and a live top of 100.02 differ by more than 0.01, so the line counts as
        /// moved.
        /// </summary>
        public bool HasInvalidCoordinates() => UnderlyingShape.IsValid() && Seperator.IsMoved(UnderlyingShape, left, top, width);
    }
}
