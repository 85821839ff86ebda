using System.Collections.Generic;
using System.Linq;
using powerpoint = Microsoft.Office.Interop.PowerPoint;

namespace Pridania.Miriro.Common.Model
{
    /// <summary>
    /// A shape a table layout puts on its slide besides the table (title, logo, footnote): the shape and the model of its properties, to draw it again on other slides.
    /// </summary>
    public class PridaniaPptTableLayoutXtraShape
    {
        public PridaniaPptTableLayoutXtraShape(powerpoint.Shape shape)
        {
            Shape = shape;
            var model = new Ppt.Shape();
            model.DoFromSource(shape, string.Empty);
            Shapes = new List<Ppt.Shape> { model };
        }

        public powerpoint.Shape Shape { get; private set; }

        public List<Ppt.Shape> Shapes { get; private set; }

        /// <summary>
        /// Draws the shapes on the slide at their places and returns them.
        /// </summary>
        public List<powerpoint.Shape> ApplyToSlide(powerpoint.Slide slide)
        {
            return Shapes.Select(model =>
            {
                var shape = slide.Shapes.AddShape(model.AutoShapeType, model.Left, model.Top, model.Width, model.Height);
                model.DoToTarget(shape, string.Empty);
                return shape;
            }).ToList();
        }

        /// <summary>
        /// Gives the slide's shape (a placeholder) the properties of the first shape.
        /// </summary>
        public void ApplyToSlide(powerpoint.Slide slide, powerpoint.Shape target)
        {
            Shapes[0].DoToTarget(target, string.Empty);
        }
    }
}
