/*
 * Registers the ShapeComparer ribbon id with a click that does nothing except return an empty
 * passed result.
 */
using Pridania.Miriro.Ppt.Base.UI;
using Microsoft.Office.Core;

namespace Pridania.Miriro.Ppt.Components.Analytics.UIHandler
{
    [HandlerId("ShapeComparer")]
    public class ShapeComparerHandler : Handler
    {
        public override OnActionResult OnAction(IRibbonControl control)
        {
            return OnActionResult.EmptyPassed;
        }
    }
}
