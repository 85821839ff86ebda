using Microsoft.Office.Core;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Common.Model;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model
{
    /// <summary>
    /// The bounding shape of the summary row and its seperators.
    /// </summary>
    public class SummaryAdorner
    {
        private float left;
        private float top;
        private float width;
        private float height;

        public SummaryAdorner(Summary summary)
        {
            Summary = summary;
            Seperator = new SummarySeperator(summary);
        }

        public Summary Summary { get; private set; }

        /// <summary>
        /// The summary row's bounding shape; null while the summary is not drawn.
        /// </summary>
        public Shape BoundingShape { get; private set; }

        public int BoundingShapeId => BoundingShape.IsValid() ? BoundingShape.Id : -1;

        public SummarySeperator Seperator { get; private set; }

        public bool IsBoundingShapeEqual(Shape shape) => BoundingShape != null && BoundingShape == shape;

        public bool HasInvalidCoordinates()
        {
            return BoundingShape.IsValid()
                && CellAdorner.Differs(BoundingShape.Left, BoundingShape.Top, BoundingShape.Width, BoundingShape.Height, left, top, width, height);
        }

        /// <summary>
        /// Draws the bounding shape in the table's summary style.
        /// </summary>
        internal void Create(float left, float top, float width, float height)
        {
            var table = Summary.Table;
            BoundingShape = table.Presentation.FindSlide(table.SlideId).Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, left, top, width, height);
            table.Layout.SummaryStyle.DoToTarget(BoundingShape);
            BoundingShape.Left = this.left = left;
            BoundingShape.Top = this.top = top;
            BoundingShape.Width = this.width = width;
            BoundingShape.Height = this.height = height;
            BoundingShape.Tags.Add(PridaniaPptElementTags.Element, PridaniaPptElementTags.GridSummary);
            BoundingShape.Tags.Add(PridaniaPptElementTags.GridID, table.Id);
        }

        /// <summary>
        /// Deletes the bounding shape and the seperators.
        /// </summary>
        internal void Remove()
        {
            BoundingShape.SafeDelete();
            BoundingShape = null;
            Seperator.Remove();
        }
    }
}
