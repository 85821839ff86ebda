/*
 * Lists each exception the add-in recorded as one line of the form "source: exception type name:
 * message", flattening the per-source collections.
 */
using System.Collections.Generic;
using System.Linq;
using Pridania.Miriro.Ppt.Base.Panes;

namespace Pridania.Miriro.Ppt.Components.Analytics.Panes
{
    /// <summary>
    /// The exceptions the add-in recorded, by source
    /// </summary>
    [TaskPane("miriro | Exceptions")]
    public class ExceptionPane : AnalyticsPane
    {
        protected override IEnumerable<string> Lines()
        {
            var errors = ThisAddIn.Singleton?.Errors;
            // Null when the add-in singleton is missing or holds no errors; the pane then shows
            // nothing.
            if (errors == null)
            {
                return Enumerable.Empty<string>();
            }

            return errors.SelectMany(entry => entry.Value.Select(exception => $"{entry.Key}: {exception.GetType().Name}: {exception.Message}"));
        }
    }
}
