/*
 * Shows, in screen pixels, the bounds of the current selection followed by one line per selected
 * shape, each formatted as left, top, width and height.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Ppt.Base.Panes;

namespace Pridania.Miriro.Ppt.Components.Analytics.Panes
{
    /// <summary>
    /// Screen coordinates in pixels of the selection and of each selected shape
    /// </summary>
    [TaskPane("miriro | Screen Coordinates")]
    public class ScreenCoordinatesPane : AnalyticsPane
    {
        protected override IEnumerable<string> Lines()
        {
            // Materialized to an array so the emptiness check and the per-shape lines work on the
            // same snapshot of the selection.
            Shape[] shapes = PridaniaFactory.GetInstance<Application>().SelectedShapes().ToArray();
            // With nothing selected the pane is empty, and the selection's coordinates are never
            // requested.
            if (shapes.Length == 0)
            {
                return Enumerable.Empty<string>();
            }

            Selection selection = PridaniaFactory.GetInstance<Application>().ActiveWindow.Selection;
            // The selection line comes first, then the shapes in the order SelectedShapes returns
            // them.
            return new[] { $"Selection: {Format(selection.ScreenCoordinates())}" }
                .Concat(shapes.Select(shape => $"{shape.Name}: {Format(shape.ScreenCoordinates())}"));
        }

        private static string Format(Rectangle rectangle)
        {
            return $"Left {rectangle.Left}, Top {rectangle.Top}, Width {rectangle.Width}, Height {rectangle.Height}";
        }
    }
}
