/*
 * Binds a ribbon check control to the SelectionServiceEnabled flag of the shared
 * PridaniaPptServiceHost. Reading the control returns the flag, and toggling it assigns the
 * checked state to the flag.
 */
using Pridania.Miriro.Ppt.Model;
using Microsoft.Office.Core;
using Pridania.Miriro.Ppt.Base.UI;
using Pridania.Miriro.Common;

namespace Pridania.Miriro.Ppt.Components.Analytics.UIHandler
{
    [HandlerId("SelectionServiceEnabled")]
    public class SelectionServiceEnabledHandler : Handler
    {
        public override bool GetChecked(IRibbonControl control) { return PridaniaFactory.GetInstance<PridaniaPptServiceHost>().SelectionServiceEnabled; }
        public override void SetChecked(IRibbonControl control, bool @checked) { PridaniaFactory.GetInstance<PridaniaPptServiceHost>().SelectionServiceEnabled = @checked; }
    }
}
