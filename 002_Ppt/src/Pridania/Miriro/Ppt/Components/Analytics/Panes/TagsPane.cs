using System.Collections.Generic;
using System.Linq;
using Pridania.Miriro.Ppt.Base.Panes;
using Pridania.Miriro.Ppt.Components.Analytics.Service;

namespace Pridania.Miriro.Ppt.Components.Analytics.Panes
{
    /// <summary>
    /// Tags of the selected shapes, else of the selected slide, else of the presentation
    /// </summary>
    [TaskPane("miriro | Tags")]
    public class TagsPane : AnalyticsPane
    {
        protected override IEnumerable<string> Lines()
        {
            return new ShapeTagProvider().Select(tag => $"{tag.Name} = {tag.Value}");
        }
    }
}
