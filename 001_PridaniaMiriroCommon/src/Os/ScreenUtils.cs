using System;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;

namespace Pridania.Miriro.Common.Os
{
    public static class ScreenUtils
    {
        private const float DefaultDpi = 96f;

        [StructLayout(LayoutKind.Sequential)]
        private struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        [DllImport("user32.dll", EntryPoint = "GetWindowRect", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool GetWindowRectNative(IntPtr hwnd, out RECT rect);

        private static PointF? _screenScaling;

        /// <summary>
        /// Scaling of the screen against 96 dpi, measured once
        /// </summary>
        public static PointF ScreenScalingCached()
        {
            if (!_screenScaling.HasValue)
            {
                _screenScaling = ScreenScaling();
            }
            return _screenScaling.Value;
        }

        /// <summary>
        /// Scaling of the screen against 96 dpi
        /// </summary>
        public static PointF ScreenScaling()
        {
            using (var graphics = Graphics.FromHwnd(IntPtr.Zero))
            {
                return new PointF(graphics.DpiX / DefaultDpi, graphics.DpiY / DefaultDpi);
            }
        }

        /// <summary>
        /// Bounds of the window in screen pixels; empty if the window is not found
        /// </summary>
        public static Rectangle GetWindowRect(IntPtr hwnd)
        {
            RECT rect;
            if (hwnd == IntPtr.Zero || !GetWindowRectNative(hwnd, out rect))
            {
                return Rectangle.Empty;
            }
            return Rectangle.FromLTRB(rect.Left, rect.Top, rect.Right, rect.Bottom);
        }

        /// <summary>
        /// Makes WPF popups and menus open left aligned, also on machines set up for right handed pen input
        /// </summary>
        public static void ForceNoMenuAlignment()
        {
            if (!SystemParameters.MenuDropAlignment)
            {
                return;
            }

            var field = typeof(SystemParameters).GetField("_menuDropAlignment", BindingFlags.NonPublic | BindingFlags.Static);
            field?.SetValue(null, false);
        }
    }
}
