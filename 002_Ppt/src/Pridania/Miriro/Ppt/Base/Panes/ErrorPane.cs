/*
 * Top-docked task pane that hosts a WPF error control through an ElementHost and passes
 * notifications on to it. Both Notification overloads go through SafeInvoke, so they can be called
 * from any thread while the control is only touched on the pane's UI thread.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using Microsoft.Office.Core;
using Microsoft.Office.Tools;
using Pridania.Miriro.Common.Forms.Controls;

namespace Pridania.Miriro.Ppt.Base.Panes
{
    /// <summary>
    /// Shows a message (and the exception behind it) to the user
    /// </summary>
    [TaskPane("miriro | Error")]
    public class ErrorPane : TaskPaneUserControl
    {
        private readonly ErrorPaneControl _control = new ErrorPaneControl();

        public ErrorPane()
        {
            Controls.Add(new ElementHost { Dock = DockStyle.Fill, Child = _control });
        }

        public override void SetupPane(CustomTaskPane pane)
        {
            base.SetupPane(pane);
            pane.DockPosition = MsoCTPDockPosition.msoCTPDockPositionTop;
            // The user cannot move the pane away from the top.
            pane.DockPositionRestrict = MsoCTPDockPositionRestrict.msoCTPDockPositionRestrictNoChange;
        }

        public void Notification(string message)
        {
            SafeInvoke(() => _control.Notification(message));
        }

        public void Notification(string message, Exception exception)
        {
            SafeInvoke(() => _control.Notification(message, exception));
        }
    }
}
