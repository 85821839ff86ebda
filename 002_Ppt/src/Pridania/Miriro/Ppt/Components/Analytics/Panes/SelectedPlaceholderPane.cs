/*
 * Lists one line per selected shape, giving its placeholder type, name and contained type, or "no
 * placeholder" for shapes that are not placeholders.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Ppt.Base.Panes;

namespace Pridania.Miriro.Ppt.Components.Analytics.Panes
{
    /// <summary>
    /// Placeholder type and name of the selected shapes
    /// </summary>
    [TaskPane("miriro | Selected Placeholder")]
    public class SelectedPlaceholderPane : AnalyticsPane
    {
        protected override IEnumerable<string> Lines()
        {
            // PlaceholderFormat is read only for msoPlaceholder shapes; other shapes get the fixed
            // text instead. An empty selection yields no lines.
            return PridaniaFactory.GetInstance<Application>().SelectedShapes().Select(shape =>
                shape.Type == MsoShapeType.msoPlaceholder
                    ? $"{shape.Name}: {shape.PlaceholderFormat.Type} '{shape.PlaceholderFormat.Name}', contains {shape.PlaceholderFormat.ContainedType}"
                    : $"{shape.Name}: no placeholder");
        }
    }
}
