using System.Drawing;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Common.Model;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model
{
    /// <summary>
    /// The bounding shape of a table: the rectangle its columns, rows and summary are laid out in.
    /// </summary>
    public class TableAdorner
    {
        /// <summary>
        /// Weight of the bounding shape's line, in points.
        /// </summary>
        public const float LineWeight = 1f;

        private bool highlight;

        public TableAdorner(Table table, float left, float top, float width, float height)
        {
            Table = table;
            Left = left;
            Top = top;
            Width = width;
            Height = height;
            BoundingShape = CreateBoundingShape();
        }

        public Table Table { get; private set; }

        public Shape BoundingShape { get; private set; }

        public int Id => BoundingShape.Id;

        public float Left { get; private set; }

        public float Top { get; private set; }

        public float Width { get; private set; }

        public float Height { get; private set; }

        public Rectangle ScreenRect => BoundingShape.ScreenCoordinates();

        /// <summary>
        /// Shows the bounding shape's line while the mouse is over the table.
        /// </summary>
        public bool Highlight
        {
            get { return highlight; }
            set
            {
                if (highlight != value)
                {
                    highlight = value;
                    BoundingShape.Line.Visible = value ? MsoTriState.msoTrue : MsoTriState.msoFalse;
                }
            }
        }

        public bool IsBoundingShapeEqual(Shape shape) => BoundingShape == shape;

        /// <summary>
        /// True when the bounding shape was moved or sized away from the coordinates the table was last painted at.
        /// </summary>
        public bool HasInvalidCoordinates()
        {
            return BoundingShape.IsValid()
                && CellAdorner.Differs(BoundingShape.Left, BoundingShape.Top, BoundingShape.Width, BoundingShape.Height, Left, Top, Width, Height);
        }

        /// <summary>
        /// Takes the bounding shape's coordinates as the table's.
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
            BoundingShape.Left = left;
            BoundingShape.Top = top;
            BoundingShape.Width = width;
            BoundingShape.Height = height;
            UpdateCoordinates();
        }

        /// <summary>
        /// Draws the bounding shape again where the table was, after it was deleted.
        /// </summary>
        public void RestoreBoundingShape(bool addToSelection)
        {
            if (!BoundingShape.IsValid())
            {
                BoundingShape = CreateBoundingShape();
            }
            BoundingShape.Select(addToSelection ? MsoTriState.msoFalse : MsoTriState.msoTrue);
        }

        private Shape CreateBoundingShape()
        {
            var slide = Table.Presentation.FindSlide(Table.SlideId);
            var shape = slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, Left, Top, Width, Height);
            shape.Fill.Visible = MsoTriState.msoFalse;
            shape.Line.Weight = LineWeight;
            shape.Line.Visible = MsoTriState.msoFalse;
            shape.Tags.Add(PridaniaPptElementTags.Element, PridaniaPptElementTags.GridBounding);
            shape.Tags.Add(PridaniaPptElementTags.GridID, Table.Id);
            return shape;
        }
    }
}
