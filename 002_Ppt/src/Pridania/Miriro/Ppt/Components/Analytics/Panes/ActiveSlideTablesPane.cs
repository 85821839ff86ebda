/*
 * Diagnostics pane for the designer tables of the active slide. It shows a header with the slide
 * id and table count, then one line for each table from TablesPane.Describe.
 */
using System.Collections.Generic;
using System.Linq;
using Pridania.Miriro.Common;
using Pridania.Miriro.Ppt.Base.Panes;
using Pridania.Miriro.Ppt.Components.TableDesigner.Model;
using Pridania.Miriro.Ppt.Components.TableDesigner.Service;

namespace Pridania.Miriro.Ppt.Components.Analytics.Panes
{
    /// <summary>
    /// The designer tables of the active slide
    /// </summary>
    [TaskPane("miriro | Active Slide Tables")]
    public class ActiveSlideTablesPane : AnalyticsPane
    {
        protected override IEnumerable<string> Lines()
        {
            ActiveSlideTables tables = PridaniaFactory.GetInstance<TableService>().ActiveSlideTables;
            // For example, the header reads "Slide Id 5: 2 tables", followed by the description of
            // each item AllItems returns.
            return new[] { $"Slide Id {tables.SlideId}: {tables.Count} tables" }
                .Concat(tables.AllItems().Select(TablesPane.Describe));
        }
    }
}
