/*
 * Task pane that hosts the WPF SelectedTableControl for the selected designer table. Each public
 * method hands straight through to the control. SetupLayout stores a design and refreshes.
 * UpdateColumnsSection refreshes with the flag set. The Expand and Show methods open one section
 * of the control. DesktopCoordinates gives callers the pane's screen rectangle only while it is
 * displayed.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using Microsoft.Office.Core;
using Microsoft.Office.Tools;
using Pridania.Miriro.Common.Model.Library;
using Pridania.Miriro.Ppt.Base.Panes;
using Pridania.Miriro.Ppt.Components.TableDesigner.Controls;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Panes
{
    /// <summary>
    /// Pane of the selected designer table: its design, columns, layout and formats
    /// </summary>
    [TaskPane("miriro | Table")]
    public class SelectedTablePane2 : TaskPaneUserControl
    {
        private readonly SelectedTableControl _control = new SelectedTableControl();

        public SelectedTablePane2()
        {
            // The ElementHost fills the pane, so the WPF control takes the pane's full size.
            Controls.Add(new ElementHost { Dock = DockStyle.Fill, Child = _control });
        }

        /// <summary>
        /// Bounds of the pane on the desktop in screen pixels, null while it isn't shown
        /// </summary>
        public Rectangle? DesktopCoordinates => IsHandleCreated && Visible ? RectangleToScreen(ClientRectangle) : (Rectangle?)null;

        public override void SetupPane(CustomTaskPane pane)
        {
            base.SetupPane(pane);
            pane.DockPosition = MsoCTPDockPosition.msoCTPDockPositionRight;
            pane.Width = 330;
            // The pane is docked right at width 330 before the control receives it.
            _control.SetupPane(this);
        }

        public void SetupLayout(LibraryItemTableDesign design)
        {
            _control.LibraryItemTableDesign = design;
            // The design is assigned first so that the refresh that follows sees it.
            _control.UpdateSelectedTable();
        }

        public void UpdateColumnsSection()
        {
            // Unlike SetupLayout, this passes true to UpdateSelectedTable and sets no design.
            _control.UpdateSelectedTable(true);
        }

        public void ExpandColumnsSection()
        {
            _control.ExpandColumnsSection();
        }

        public void ShowTasksSection()
        {
            _control.ExpandTasksSection();
        }

        protected override void CleanUp()
        {
            base.CleanUp();
            _control.CleanUp();
        }
    }
}
