/*
 * Builds a small callout window with a minus and a plus repeat button, placed above the current
 * PowerPoint selection. Each click passes a fixed signed step to every selected smart sticker's
 * resize. The window sizes itself to its buttons, is docked to the active window, and is
 * positioned once in the constructor. SetMenuPosition can be called again to follow the selection.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Microsoft.Office.Interop.PowerPoint;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Common.Forms;
using Application = Microsoft.Office.Interop.PowerPoint.Application;

namespace Pridania.Miriro.Ppt.Components.SmartSticker.Callouts
{
    /// <summary>
    /// Callout above a selected smart sticker that shrinks or enlarges it, keeping its scale
    /// </summary>
    public class SmartStickerCallout : CalloutWindow
    {
        /// <summary>
        /// 0.1 cm converted to points, about 2.83 pt; the signed amount passed to each resize per
        /// click.
        /// </summary>
        private static readonly float Step = 0.1f.CentimeterToPoints();

        public SmartStickerCallout() : base(PridaniaFactory.GetInstance<Application>().HWND, ThisAddIn.FrameClass)
        {
            var panel = new StackPanel { Orientation = Orientation.Horizontal };
            // The minus button passes the negated step, so the same Resize shrinks instead of
            // grows.
            panel.Children.Add(ResizeButton("\u2013", -Step));
            panel.Children.Add(ResizeButton("+", Step));
            Content = panel;
            SizeToContent = SizeToContent.WidthAndHeight;
            this.DockInActiveWindow(false);
            SetMenuPosition();
        }

        private static RepeatButton ResizeButton(string text, float step)
        {
            // A RepeatButton keeps raising Click while held down, so holding a button resizes
            // repeatedly.
            var button = new RepeatButton { Content = text, Width = 20, Height = 20 };
            button.Click += (sender, args) => Resize(step);
            return button;
        }

        private static void Resize(float step)
        {
            // Only selected shapes that pass IsSmartSticker are resized; other selected shapes are
            // skipped.
            foreach (Shape shape in PridaniaFactory.GetInstance<Application>().SelectedShapes().Where(s => s.IsSmartSticker()))
            {
                // For the plus button the arguments are about -1.42, -1.42, 2.83, 2.83; the minus
                // button flips every sign.
                shape.ResizeSmartSticker(-step / 2, -step / 2, step, step);
            }
        }

        /// <summary>
        /// Places the callout above the selection
        /// </summary>
        public void SetMenuPosition()
        {
            // A Graphics for the zero window handle is used here only to read the screen's DPI.
            System.Drawing.Graphics graphics = System.Drawing.Graphics.FromHwnd(System.IntPtr.Zero);
            DocumentWindow window = PridaniaFactory.GetInstance<Application>().ActiveWindow;
            ShapeRange range = window.Selection.ShapeRange;
            // Converts the selection's left from slide points to screen pixels, then to WPF
            // device-independent units by scaling with 96/DPI: at 144 DPI, pixel 300 becomes 200.
            Left = window.PointsToScreenPixelsX(range.Left()) * 96 / graphics.DpiX;
            // Raised by 25 units so the callout sits above the selection's top edge.
            Top = window.PointsToScreenPixelsY(range.Top()) * 96 / graphics.DpiY - 25;
        }
    }
}
