/*
 * Shows a small callout over the current PowerPoint selection. Its buttons shrink or enlarge the
 * selected shape or lower or raise its line weight, each handing straight to ShapeSelectionTools,
 * and an OK button closes it. The window docks in the active window and is positioned once, in the
 * constructor, by SetMenuPosition.
 */
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Extensions.Ppt;
using Microsoft.Office.Interop.PowerPoint;
using System.Windows;

namespace Pridania.Miriro.Ppt.Components.SelectionHighlight.Callouts
{
    public partial class SelectionHighlightCallout
    {
        public SelectionHighlightCallout()
        {
            InitializeComponent();
            this.DockInActiveWindow(false);

            SetMenuPosition();
        }

        private void ShrinkShape_Click(object sender, RoutedEventArgs e)
        {
            ShapeSelectionTools.ShrinkSelectedShape();
        }

        private void EnlargeShape_Click(object sender, RoutedEventArgs e)
        {
            ShapeSelectionTools.EnlargeSelectedShape();
        }

        private void DecreaseLineWeight_Click(object sender, RoutedEventArgs e)
        {
            ShapeSelectionTools.DecreaseLineWeight();
        }

        private void IncreaseLineWeight_Click(object sender, RoutedEventArgs e)
        {
            ShapeSelectionTools.IncreaseLineWeight();
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        public void SetMenuPosition()
        {
            System.Drawing.Graphics graphics = System.Drawing.Graphics.FromHwnd(System.IntPtr.Zero);
            float dpiX = graphics.DpiX;
            float dpiY = graphics.DpiY;

            Selection selection = null;
            selection = PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>().ActiveWindow.Selection;

            // PointsToScreenPixelsX returns physical pixels, while WPF Left and Top are measured
            // in units of 1/96 inch, hence the factor 96 / dpi. At 144 DPI, a pixel value of 600
            // becomes 400. Top is then raised 50 units so the callout sits above the selection.
            Left = PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>().ActiveWindow.PointsToScreenPixelsX(selection.ShapeRange.Left()) *96 / dpiX;
            Top = (PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>().ActiveWindow.PointsToScreenPixelsY(selection.ShapeRange.Top()) * 96 / dpiY) - 50;
        }
    }
}
