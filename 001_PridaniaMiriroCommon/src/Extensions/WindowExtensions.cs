using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using Pridania.Miriro.Common.Service;

namespace Pridania.Miriro.Common.Extensions
{
    public static class WindowExtensions
    {
        private const int GWL_STYLE = -16;
        private const int WS_MAXIMIZEBOX = 0x10000;
        private const int WS_MINIMIZEBOX = 0x20000;
        private const float DefaultDpi = 96f;

        [DllImport("user32.dll", EntryPoint = "GetWindowLong")]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        /// <summary>
        /// Hängt das WPF-Fenster an das aktive Fenster der Office-Anwendung, damit es über ihm bleibt
        /// </summary>
        /// <param name="window">Das Fenster</param>
        /// <param name="centerOwner">true: das Fenster öffnet sich in der Mitte des aktiven Fensters</param>
        public static void DockInActiveWindow(this Window window, bool centerOwner = false)
        {
            var activeWindowService = PridaniaFactory.TryGetInstance<ActiveWindowService>();
            if (activeWindowService != null && window.Owner == null)
            {
                new WindowInteropHelper(window).Owner = activeWindowService.Handle();
            }

            if (centerOwner)
            {
                window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
        }

        /// <summary>
        /// Entfernt die Schaltflächen Minimieren und Maximieren aus der Titelleiste; das Fenster muss schon ein Handle haben
        /// </summary>
        public static void DisableMinMaxTitleButtons(this Window window)
        {
            var handle = new WindowInteropHelper(window).Handle;
            var style = GetWindowLong(handle, GWL_STYLE);
            SetWindowLong(handle, GWL_STYLE, style & ~WS_MAXIMIZEBOX & ~WS_MINIMIZEBOX);
        }

        /// <summary>
        /// Rechnet horizontale Bildschirmpixel in geräteunabhängige WPF-Pixel (1/96 Zoll)
        /// </summary>
        public static float ConvertPixelsToDIPixelsX(float pixels)
        {
            return pixels * DefaultDpi / Dpi().X;
        }

        /// <summary>
        /// Rechnet vertikale Bildschirmpixel in geräteunabhängige WPF-Pixel (1/96 Zoll)
        /// </summary>
        public static float ConvertPixelsToDIPixelsY(float pixels)
        {
            return pixels * DefaultDpi / Dpi().Y;
        }

        /// <summary>
        /// Rechnet ein Rechteck in Bildschirmpixeln in geräteunabhängige WPF-Pixel (1/96 Zoll)
        /// </summary>
        public static RectangleF ConvertPixelsToDIPixels(this Rectangle rectangle)
        {
            return new RectangleF(
                ConvertPixelsToDIPixelsX(rectangle.X),
                ConvertPixelsToDIPixelsY(rectangle.Y),
                ConvertPixelsToDIPixelsX(rectangle.Width),
                ConvertPixelsToDIPixelsY(rectangle.Height));
        }

        /// <summary>
        /// Setzt das Fenster mittig über ein Rechteck in Bildschirmpixeln, ohne es anzuzeigen
        /// </summary>
        public static void ShowCenteredAtWin32Location(this Window window, Rectangle location)
        {
            RectangleF area = location.ConvertPixelsToDIPixels();
            window.WindowStartupLocation = WindowStartupLocation.Manual;
            window.Left = area.Left + (area.Width - (double.IsNaN(window.Width) ? 0 : window.Width)) / 2;
            window.Top = area.Top + (area.Height - (double.IsNaN(window.Height) ? 0 : window.Height)) / 2;
        }

        private static PointF Dpi()
        {
            return PridaniaFactory.GetCreateInstance<GraphicsService>().Dpi;
        }
    }
}
