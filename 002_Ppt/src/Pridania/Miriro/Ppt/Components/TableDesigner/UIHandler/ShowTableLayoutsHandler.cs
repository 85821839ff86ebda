/*
 * Ribbon handler for the PridaniaMiriroShowTableLayouts control; its action returns an empty
 * passed result, and its availability comes from the base Handler.
 */
using Microsoft.Office.Core;
using Pridania.Miriro.Common;
using Pridania.Miriro.Ppt.Base.UI;
using Pridania.Miriro.Ppt.Model;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.UIHandler
{
    [HandlerId("PridaniaMiriroShowTableLayouts")]
    public class ShowTableLayoutsHandler : Handler
    {
        public override OnActionResult OnAction(IRibbonControl control)
        {
            PridaniaPptServiceHost host = PridaniaFactory.GetInstance<PridaniaPptServiceHost>();
            return OnActionResult.EmptyPassed;
        }
    }
}
