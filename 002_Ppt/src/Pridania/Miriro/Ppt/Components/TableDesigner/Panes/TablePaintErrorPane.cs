/*
 * Task pane that hosts the WPF TablePaintErrorControl and fills it with a table, a message and a
 * trace. It docks at the top. Unlike the other panes, it passes its data through the base class's
 * SafeInvoke instead of calling the control directly.
 */
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using Microsoft.Office.Core;
using Microsoft.Office.Tools;
using Pridania.Miriro.Ppt.Base.Panes;
using Pridania.Miriro.Ppt.Components.TableDesigner.Controls;
using Pridania.Miriro.Ppt.Components.TableDesigner.Model;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Panes
{
    /// <summary>
    /// Tells that a table could not be painted, with its message and trace
    /// </summary>
    [TaskPane("miriro | Table Error")]
    public class TablePaintErrorPane : TaskPaneUserControl
    {
        private readonly TablePaintErrorControl _control = new TablePaintErrorControl();

        public TablePaintErrorPane()
        {
            Controls.Add(new ElementHost { Dock = DockStyle.Fill, Child = _control });
        }

        public override void SetupPane(CustomTaskPane pane)
        {
            base.SetupPane(pane);
            pane.DockPosition = MsoCTPDockPosition.msoCTPDockPositionTop;
            // NoChange keeps the pane at the top, where SetupPane placed it.
            pane.DockPositionRestrict = MsoCTPDockPositionRestrict.msoCTPDockPositionRestrictNoChange;
        }

        public void SetMoreInformations(Table table, string message, string trace)
        {
            // The call to the control is wrapped in SafeInvoke instead of being made directly.
            SafeInvoke(() => _control.SetMoreInformations(table, message, trace));
        }
    }
}
