/*
 * Show/hide toggle for the selected table pane that narrows the base availability rule. Outside
 * template design mode it also requires TableService to have a selected table. In template design
 * mode the base result stands unchanged.
 */
using Microsoft.Office.Core;
using Pridania.Miriro.Common;
using Pridania.Miriro.Ppt.Base.UI;
using Pridania.Miriro.Ppt.Components.TableDesigner.Panes;
using Pridania.Miriro.Ppt.Components.TableDesigner.Service;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.UIHandler
{
    [HandlerId("ShowHideSelectedTablePane")]
    public class ShowHideSelectedTablePaneHandler : ShowHidePaneSelectionChangedHandler<SelectedTablePane2>
    {
        public override bool IsAvailable(IRibbonControl control)
        {
            bool available = base.IsAvailable(control);
            if (available && !PridaniaFactory.GetInstance<TableService>().TemplateDesignMode)
            {
                available = PridaniaFactory.GetInstance<TableService>().SelectedTable != null;
            }

            return available;
        }
    }
}
