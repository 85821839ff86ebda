/*
 * Shows a callout for smart alignment that sits just below the reference shape of the current
 * selection and closes on OK. It docks in the active window, and SetMenuPosition places it once
 * during construction.
 */
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Extensions.Ppt;
using Microsoft.Office.Interop.PowerPoint;
using System.Windows;

namespace Pridania.Miriro.Ppt.Components.SmartAlignment.Callouts
{
    public partial class SmartAlignmentReferenceShape
    {
        public SmartAlignmentReferenceShape()
        {
            InitializeComponent();
            this.DockInActiveWindow(false);

            SetMenuPosition();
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
            // Only the exact setting value "First" selects the first shape. Any other value
            // selects the last one, at index ShapeRange.Count, because ShapeRange indices start at
            // 1; with three shapes selected, that is shape 3.
            if (PridaniaFactory.GetInstance<Common.Configuration.Settings>().RefShapeInSelection.Value == "First")
            {
                Left = PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>().ActiveWindow.PointsToScreenPixelsX(selection.ShapeRange[1].Left()) * 96 / dpiX;
                // Top plus Height is the shape's bottom edge. After the 96 / dpi conversion to WPF
                // units, 5 more units leave a small gap below it, so at 120 DPI a bottom edge at
                // pixel 500 gives Top 405.
                Top = (PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>().ActiveWindow.PointsToScreenPixelsY(selection.ShapeRange[1].Top() + selection.ShapeRange[1].Height()) * 96 / dpiY) + 5;
            }
            else
            {
                Left = PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>().ActiveWindow.PointsToScreenPixelsX(selection.ShapeRange[selection.ShapeRange.Count].Left()) * 96 / dpiX;
                Top = (PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>().ActiveWindow.PointsToScreenPixelsY(selection.ShapeRange[selection.ShapeRange.Count].Top() + selection.ShapeRange[selection.ShapeRange.Count].Height()) * 96 / dpiY) + 5;
            }
        }
    }
}
