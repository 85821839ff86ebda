/*
 * Base control for the task panes. It keeps the host CustomTaskPane passed to SetupPane, runs
 * actions on its UI thread through SafeInvoke, and calls the CleanUp hook from Dispose(true)
 * before the base disposal.
 */
using System;
using System.Windows.Forms;
using Microsoft.Office.Tools;

namespace Pridania.Miriro.Ppt.Base.Panes
{
    /// <summary>
    /// Base of the add-in's task pane controls
    /// </summary>
    public class TaskPaneUserControl : UserControl, IPridaniaTaskPane
    {
        public CustomTaskPane Pane { get; private set; }

        public virtual void SetupPane(CustomTaskPane pane)
        {
            Pane = pane;
        }

        protected virtual void CleanUp()
        {
        }

        protected void SafeInvoke(Action action)
        {
            if (InvokeRequired)
            {
                // Invoke blocks until the action has run on the control's thread.
                Invoke(action);
            }
            else
            {
                action();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                CleanUp();
            }
            base.Dispose(disposing);
        }
    }
}
