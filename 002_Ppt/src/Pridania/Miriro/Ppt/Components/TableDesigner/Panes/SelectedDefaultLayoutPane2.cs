/*
 * Task pane that hosts the WPF SelectedDefaultTableControl inside the WinForms user control the
 * Office pane expects. SetupPane docks the pane on the right and hands the pane to the control.
 * SetLayout then feeds the control the layout, the design and the table. CleanUp releases the base
 * pane first and the hosted control second.
 */
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using Microsoft.Office.Core;
using Microsoft.Office.Tools;
using Pridania.Miriro.Common.Model;
using Pridania.Miriro.Common.Model.Library;
using Pridania.Miriro.Ppt.Base.Panes;
using Pridania.Miriro.Ppt.Components.TableDesigner.Controls;
using Pridania.Miriro.Ppt.Components.TableDesigner.Model;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Panes
{
    /// <summary>
    /// Pane of the table design being edited: the default layout a new table is created from
    /// </summary>
    [TaskPane("miriro | Table Design")]
    public class SelectedDefaultLayoutPane2 : TaskPaneUserControl
    {
        private readonly SelectedDefaultTableControl _control = new SelectedDefaultTableControl();

        public SelectedDefaultLayoutPane2()
        {
            // The ElementHost fills the whole pane, so the WPF control resizes along with it.
            Controls.Add(new ElementHost { Dock = DockStyle.Fill, Child = _control });
        }

        public override void SetupPane(CustomTaskPane pane)
        {
            base.SetupPane(pane);
            pane.DockPosition = MsoCTPDockPosition.msoCTPDockPositionRight;
            pane.Width = 330;
            // The control gets this pane only after base setup and the dock and width settings are
            // done.
            _control.SetupPane(this);
        }

        public void SetLayout(Table table, PridaniaPptTableLayout layout, LibraryItemTableDesign design)
        {
            _control.SetLayout(layout, design);
            // The layout and design go to the control before the table does.
            _control.SetupSelectedTable(table);
        }

        protected override void CleanUp()
        {
            base.CleanUp();
            _control.CleanUp();
        }
    }
}
