/*
 * Lists one line per selected shape with its name, id, shape type, left, top, width, height and
 * rotation as PowerPoint reports them.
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
    /// Name, id, type, position and size of the selected shapes
    /// </summary>
    [TaskPane("miriro | Selected Shape")]
    public class SelectedShapePane : AnalyticsPane
    {
        protected override IEnumerable<string> Lines()
        {
            // The LINQ query is lazy, so the shape properties are read only when the pane
            // enumerates the lines.
            return PridaniaFactory.GetInstance<Application>().SelectedShapes().Select(shape =>
                $"{shape.Name} (Id {shape.Id}, {shape.Type}): Left {shape.Left}, Top {shape.Top}, Width {shape.Width}, Height {shape.Height}, Rotation {shape.Rotation}");
        }
    }
}
