/*
 * Lists one line per table held by the table service, giving its slide id, table type, column
 * count and paint state.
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
    /// The designer tables the table service knows
    /// </summary>
    [TaskPane("miriro | Tables")]
    public class TablesPane : AnalyticsPane
    {
        protected override IEnumerable<string> Lines()
        {
            return PridaniaFactory.GetInstance<TableService>().Tables.Select(Describe);
        }

        /// <summary>
        /// Formats one table; a table on slide 7 with 3 columns reads "Slide 7: &lt;type&gt;, 3
        /// columns, paint state &lt;state&gt;".
        /// </summary>
        internal static string Describe(Table table)
        {
            return $"Slide {table.SlideId}: {table.TableType}, {table.Columns.Count} columns, paint state {table.PaintState}";
        }
    }
}
