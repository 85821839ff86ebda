using Pridania.Miriro.Ppt.Base.UI;
using Microsoft.Office.Core;

namespace Pridania.Miriro.Ppt.Components.Analytics.UIHandler
{
    [HandlerId("MigrateAllData")]
    public class MigrateAllDataHandler : Handler
    {
        /// <summary>
        /// The click runs MigrateAll on a fresh MigrateLibrary instance, then reports an empty
        /// passed result.
        /// </summary>
        public override OnActionResult OnAction(IRibbonControl control)
        {
            new Migrations.MigrateLibrary().MigrateAll();
            return OnActionResult.EmptyPassed;
        }
    }
}
