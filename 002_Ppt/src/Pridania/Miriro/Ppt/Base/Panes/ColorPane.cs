/*
 * Task pane that lists the colour palettes of the active design as rows of colour buttons.
 * ShowColors has ColorsDocument gather the colours, then rebuilds the panel on the control's UI
 * thread. ShowPalettes disposes the previous controls and adds a titled section for each of font,
 * outline and fill colours. Each button sets its colour command's IsChecked when it is clicked.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Tools;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Model.Colors;
using Pridania.Miriro.Common.Model.Colors.Commands;

namespace Pridania.Miriro.Ppt.Base.Panes
{
    /// <summary>
    /// Shows the font, outline and fill colours of the active presentation's design; a click applies one to the selection
    /// </summary>
    [TaskPane("miriro | Colors")]
    public class ColorPane : TaskPaneUserControl
    {
        /// <summary>
        /// Top-down flow without wrapping stacks the titles and palette rows in one scrolling
        /// column.
        /// </summary>
        private readonly FlowLayoutPanel _panel = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true, FlowDirection = FlowDirection.TopDown, WrapContents = false };
        private readonly ToolTip _toolTip = new ToolTip();

        public ColorPane()
        {
            Controls.Add(_panel);
        }

        public override void SetupPane(CustomTaskPane pane)
        {
            base.SetupPane(pane);
            pane.DockPosition = MsoCTPDockPosition.msoCTPDockPositionRight;
            pane.Width = 270;
        }

        public void ShowColors()
        {
            ColorsDocument document = PridaniaFactory.GetInstance<ColorsDocument>();
            document.ShowColors();
            SafeInvoke(() => ShowPalettes(document.PaletteGroup));
        }

        private void ShowPalettes(PaletteGroup group)
        {
            // ToArray copies the controls first, because disposing a control removes it from
            // _panel.Controls while they are being walked.
            foreach (Control control in _panel.Controls.Cast<Control>().ToArray())
            {
                control.Dispose();
            }
            AddPalettes("Font", group.FontColors.Value);
            AddPalettes("Outline", group.OutlineColors.Value);
            AddPalettes("Fill", group.FillColors.Value);
        }

        private void AddPalettes(string title, Palettes palettes)
        {
            _panel.Controls.Add(new Label { Text = title, AutoSize = true });
            // Only palettes whose IsVisible value is true get a row.
            foreach (Palette palette in palettes.AllColors.Where(p => p.IsVisible.Value))
            {
                // A maximum width of 240 with height 0 lets a row wrap onto more lines while its
                // height grows freely. Each button takes 20 pixels plus a margin of 1 on each
                // side, 22 in all, so 10 buttons fit on a line.
                var row = new FlowLayoutPanel { AutoSize = true, MaximumSize = new Size(240, 0) };
                foreach (CommandColorBase command in palette.Commands)
                {
                    var button = new Button { Image = command.Icon, Size = new Size(20, 20), FlatStyle = FlatStyle.Flat, Margin = new Padding(1) };
                    _toolTip.SetToolTip(button, command.ToolTip);
                    // The lambda captures this iteration's command, so each button sets its own
                    // command's IsChecked.
                    button.Click += (sender, args) => command.IsChecked = true;
                    row.Controls.Add(button);
                }
                _panel.Controls.Add(row);
            }
        }
    }
}
