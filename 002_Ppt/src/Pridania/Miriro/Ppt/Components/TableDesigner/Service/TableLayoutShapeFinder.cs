using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Common.Model;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Service
{
    /// <summary>
    /// Finds the shapes a table layout keeps besides the table: the shapes of the table's slide that are no part of a table.
    /// </summary>
    public class TableLayoutShapeFinder
    {
        public List<PridaniaPptTableLayoutXtraShape> FindTableLayoutShapes(Presentation presentation, int slideId)
        {
            return FindTableLayoutShapes(presentation.FindSlide(slideId));
        }

        public List<PridaniaPptTableLayoutXtraShape> FindTableLayoutShapes(Slide slide)
        {
            return slide.Shapes.ToEnumerable<Shape>()
                .Where(shape => !shape.Tags.HasPridaniaElementTagValue(TableObserver.GridTags))
                .Select(shape => new PridaniaPptTableLayoutXtraShape(shape))
                .ToList();
        }
    }
}
