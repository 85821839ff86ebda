/*
 * Base control for Excel task panes. It keeps the CustomTaskPane it was placed in, runs actions on
 * its UI thread and lets subclasses release resources through CleanUp when disposed.
 */
using System;
using System.Windows.Forms;
using Microsoft.Office.Tools;

namespace Pridania.Miriro.Xls.Base.Panes
{
    /// <summary>
    /// Control shown in an Excel task pane; the pane's title is in its <see cref="TaskPaneAttribute"/>.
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
            // Invoke blocks the calling thread until the UI thread has run the action.
            if (InvokeRequired)
            {
                Invoke(action);
            }
            else
            {
                action();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // CleanUp runs only on explicit disposal, not from a finalizer.
            if (disposing)
            {
                CleanUp();
            }
            base.Dispose(disposing);
        }
    }
}
