using System;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Common.Model;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model
{
    /// <summary>
    /// The seperator line under a cell, drawn when its column shows seperators.
    /// </summary>
    public class Seperator : IDisposable
    {
        private float left;
        private float top;
        private float width;

        public Seperator(CellAdorner owner)
        {
            Owner = owner ?? throw new ArgumentNullException(nameof(owner));
        }

        public CellAdorner Owner { get; private set; }

        public Shape Shape { get; private set; }

        public bool IsEqualShape(Shape shape) => Shape != null && Shape == shape;

        /// <summary>
        /// Places the line half a row margin under the owner's bounding shape, over its width; draws it first when needed.
        /// </summary>
        public void Adjust()
        {
            var bounding = Owner.BoundingShape;
            left = bounding.Left;
            top = bounding.Top + bounding.Height + Owner.Table.RowsMargin / 2;
            width = bounding.Width;
            if (Shape == null || !Shape.IsValid())
            {
                Shape = AddLine(Owner.Table, PridaniaPptElementTags.GridSeperator, left, top, width);
            }
            else
            {
                Place(Shape, left, top, width);
            }
        }

        public bool HasInvalidCoordinates() => Shape != null && Shape.IsValid() && IsMoved(Shape, left, top, width);

        public void Remove()
        {
            Shape.SafeDelete();
            Shape = null;
        }

        public void Dispose()
        {
            Shape = null;
        }

        /// <summary>
        /// Draws a horizontal seperator line on the table's slide in the table's seperator style and tags it.
        /// </summary>
        internal static Shape AddLine(Table table, string element, float left, float top, float width)
        {
            var slide = table.Presentation.FindSlide(table.SlideId);
            var shape = slide.Shapes.AddLine(left, top, left + width, top);
            table.SeperatorStyleToTarget(shape);
            Place(shape, left, top, width);
            shape.Tags.Add(PridaniaPptElementTags.Element, element);
            shape.Tags.Add(PridaniaPptElementTags.GridID, table.Id);
            return shape;
        }

        internal static void Place(Shape shape, float left, float top, float width)
        {
            shape.Left = left;
            shape.Top = top;
            shape.Width = width;
            shape.Height = 0f;
        }

        internal static bool IsMoved(Shape shape, float left, float top, float width)
        {
            return Math.Abs(shape.Left - left) > 0.01f || Math.Abs(shape.Top - top) > 0.01f || Math.Abs(shape.Width - width) > 0.01f;
        }
    }
}
