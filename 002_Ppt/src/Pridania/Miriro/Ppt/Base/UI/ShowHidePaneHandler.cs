/*
 * Base ribbon handler for a toggle control bound to the visibility of a task pane of type T. The
 * checked state reads and writes the pane's Visible flag, and falls back to the base handler when
 * no pane is returned. The pane's visibility can also change outside the ribbon, so the
 * constructor subscribes to VisibleChanged and invalidates every control id in HandlerIds, logging
 * failures instead of throwing them.
 */
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Model;
using Pridania.Miriro.Common.UI;
using Pridania.Miriro.Common.Utils;
using Pridania.Miriro.Ppt.Base.Panes;
using Microsoft.Office.Core;

namespace Pridania.Miriro.Ppt.Base.UI
{
    public abstract class ShowHidePaneHandler<T> : Handler where T : IPridaniaTaskPane
    {
        public ShowHidePaneHandler()
        {
            Pane().Pane.VisibleChanged += (sender, args) => { Execute.Call(InvalidateHandlerControls, Execute.CatchMode.Log); };
        }

        public override OnActionResult OnAction(IRibbonControl control)
        {
            return OnActionResult.EmptyPassed;
        }

        /// <summary>
        /// The pane is looked up from TaskPaneService with the true flag on every call rather than
        /// cached in a field.
        /// </summary>
        protected virtual T Pane()
        {
            TaskPaneService service = PridaniaFactory.GetInstance<TaskPaneService>();
            return (T)service.Pane<T>(true);
        }

        public override bool GetChecked(IRibbonControl control)
        {
            T pane = Pane();
            if (pane != null)
            {
                return pane.Pane.Visible;
            }

            return base.GetChecked(control);
        }

        public override void SetChecked(IRibbonControl control, bool @checked)
        {
            T pane = Pane();
            if (pane != null)
            {
                pane.Pane.Visible = @checked;
            }
            else
            {
                base.SetChecked(control, @checked);
            }
        }

        private void InvalidateHandlerControls()
        {
            foreach (string handlerId in HandlerIds)
            {
                PridaniaFactory.GetInstance<Ribbon>().DoInvalidateControl(handlerId);
            }
        }
    }
}
