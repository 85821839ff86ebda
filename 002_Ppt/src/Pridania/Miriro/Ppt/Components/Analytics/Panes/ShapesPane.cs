/*
 * Lists the active slide's shapes after a header giving the slide's index, id and shape count;
 * each shape line starts with its z-order position.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Ppt.Base.Panes;

namespace Pridania.Miriro.Ppt.Components.Analytics.Panes
{
    /// <summary>
    /// The shapes of the active slide in their z-order
    /// </summary>
    [TaskPane("miriro | Shapes")]
    public class ShapesPane : AnalyticsPane
    {
        protected override IEnumerable<string> Lines()
        {
            Slide slide = PridaniaFactory.GetInstance<Application>().ActiveSlide(false);
            // A null slide leaves the pane empty, so no slide properties are read.
            if (slide == null)
            {
                return Enumerable.Empty<string>();
            }

            // Shapes appear in the collection's order, each prefixed with its ZOrderPosition
            // number.
            return new[] { $"Slide {slide.SlideIndex} (Id {slide.SlideID}): {slide.Shapes.Count} shapes" }
                .Concat(slide.Shapes.Cast<Shape>().Select(shape => $"{shape.ZOrderPosition}. {shape.Name} (Id {shape.Id}, {shape.Type})"));
        }
    }
}
