using System.Drawing;
using System.Windows.Forms;
using Pridania.Miriro.Ppt.Components.TableDesigner.Model;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Callouts
{
    /// <summary>
    /// Bar on the screen that shows where a dragged summary cell's column will be moved to
    /// </summary>
    public class SummaryLocationPreviewCallout : Form
    {
        private SummaryCell _summaryCell;

        public SummaryLocationPreviewCallout()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;
            BackColor = SystemColors.Highlight;
            MinimumSize = new Size(1, 1);
        }

        protected override bool ShowWithoutActivation => true;

        /// <summary>
        /// The summary cell being dragged
        /// </summary>
        public SummaryCell cim()
        {
            return _summaryCell;
        }

        public void cin(SummaryCell summaryCell)
        {
            _summaryCell = summaryCell;
        }

        /// <summary>
        /// Keeps the preview above the host window while the cell is dragged
        /// </summary>
        public void cio()
        {
            TopMost = true;
        }

        /// <summary>
        /// Places the preview over the dragged cell's screen bounds
        /// </summary>
        public void cip(Rectangle bounds)
        {
            Bounds = bounds;
        }
    }
}
