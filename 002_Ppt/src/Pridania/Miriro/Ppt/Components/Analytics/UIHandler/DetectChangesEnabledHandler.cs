/*
 * Binds a ribbon check control to the DetectChangesEnabled flag of the shared
 * PridaniaPptServiceHost. Reading the control returns the flag, and toggling it writes the new
 * checked state straight back.
 */
using Pridania.Miriro.Ppt.Model;
using Microsoft.Office.Core;
using Pridania.Miriro.Ppt.Base.UI;
using Pridania.Miriro.Common;

namespace Pridania.Miriro.Ppt.Components.Analytics.UIHandler
{
    [HandlerId("DetectChangesEnabled")]
    public class DetectChangesEnabledHandler : Handler
    {
        public override bool GetChecked(IRibbonControl control) { return PridaniaFactory.GetInstance<PridaniaPptServiceHost>().DetectChangesEnabled; }
        public override void SetChecked(IRibbonControl control, bool @checked) { PridaniaFactory.GetInstance<PridaniaPptServiceHost>().DetectChangesEnabled = @checked; }
    }
}
