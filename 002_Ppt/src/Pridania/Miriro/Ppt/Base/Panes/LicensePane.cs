/*
 * Right-docked task pane that hosts a WPF LicenseControl in an ElementHost. SetupPane fixes the
 * dock position and a width of 330 and then runs the control's own setup. CleanUp, which runs when
 * the pane is disposed, passes on to the control's CleanUp.
 */
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using Microsoft.Office.Core;
using Microsoft.Office.Tools;
using Pridania.Miriro.Common.Contracts;
using Pridania.Miriro.Common.Forms.Controls;

namespace Pridania.Miriro.Ppt.Base.Panes
{
    /// <summary>
    /// Shows the state of the licence and lets the user activate a licence key
    /// </summary>
    [TaskPane("Miriro License")]
    public class LicensePane : TaskPaneUserControl, ILicensePane
    {
        private readonly LicenseControl _control = new LicenseControl();

        public LicensePane()
        {
            Controls.Add(new ElementHost { Dock = DockStyle.Fill, Child = _control });
        }

        public override void SetupPane(CustomTaskPane pane)
        {
            base.SetupPane(pane);
            pane.DockPosition = MsoCTPDockPosition.msoCTPDockPositionRight;
            pane.DockPositionRestrict = MsoCTPDockPositionRestrict.msoCTPDockPositionRestrictNoChange;
            pane.Width = 330;
            _control.SetupPane();
        }

        protected override void CleanUp()
        {
            base.CleanUp();
            _control.CleanUp();
        }
    }
}
