/*
 * Ribbon handler for the DataSources control that is always available and hands its action
 * unchanged to the base Handler.
 */
using Microsoft.Office.Core;
using Pridania.Miriro.Ppt.Base.UI;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.UIHandler
{
    [HandlerId("DataSources")]
    public class DataSourcesHandler : Handler
    {
        public override bool IsAvailable(IRibbonControl control)
        {
            return true;
        }

        public override OnActionResult OnAction(IRibbonControl control)
        {
            return base.OnAction(control);
        }
    }
}
