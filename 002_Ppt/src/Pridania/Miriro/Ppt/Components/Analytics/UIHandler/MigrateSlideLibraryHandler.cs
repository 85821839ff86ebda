/*
 * Registers the MigrateSlideLibrary ribbon id with a click handler that performs no work and only
 * returns an empty passed result.
 */
using Pridania.Miriro.Ppt.Base.UI;
using Pridania.Miriro.Ppt.Migrations;
using Microsoft.Office.Core;

namespace Pridania.Miriro.Ppt.Components.Analytics.UIHandler
{
    [HandlerId("MigrateSlideLibrary")]
    public class MigrateSlideLibraryHandler : Handler
    {
        public override OnActionResult OnAction(IRibbonControl control)
        {
            return OnActionResult.EmptyPassed;
        }
    }
}
