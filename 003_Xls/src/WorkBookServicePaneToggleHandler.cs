/*
 * Ribbon handler registered as "ShowHideWorkBookServicePane" on TaskPaneHandler for
 * WorkBookServicePane, with its control always enabled.
 */
using Pridania.Miriro.Xls.Base.UI;
using Pridania.Miriro.Xls.Components.Analytics.Panes;
using Microsoft.Office.Core;

[HandlerId("ShowHideWorkBookServicePane")]
internal sealed class WorkBookServicePaneToggleHandler
    : TaskPaneHandler<WorkBookServicePane>
{
    internal override bool GetEnabled(IRibbonControl control)
    {
        return true;
    }
}
