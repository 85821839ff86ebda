/*
 * Deletes every shape in a Shapes collection, iterating over an array snapshot so that the
 * deletions do not disturb the live collection.
 */
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace Pridania.Miriro.Common.Extensions.Ppt
{
    public static class ShapesExtensions
    {
        public static void SafeClear(this Shapes shapes)
        {
            foreach (Shape shape in shapes.ToEnumerable<Shape>().ToArray())
            {
                shape.SafeDelete();
            }
        }
    }
}
