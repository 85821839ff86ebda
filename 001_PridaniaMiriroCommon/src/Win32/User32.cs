/*
 * Declares the user32.dll window, focus and cursor functions the add-ins call through P/Invoke,
 * and adds two helpers built on them. HasWindowStyle reads a window's style bits through whichever
 * GetWindowLong entry point matches the process's pointer size. CursorInfo sets the cursor
 * structure's size field and then fills the structure. The structs use sequential layout so that
 * their fields map in order onto the native CURSORINFO and POINT.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Pridania.Miriro.Common.Win32
{
    /// <summary>
    /// Wrappers of the user32.dll functions used by the add-ins
    /// </summary>
    public static class User32
    {
        /// <summary>
        /// Index passed to GetWindowLong or GetWindowLongPtr to read the window's style bits.
        /// </summary>
        private const int GWL_STYLE = -16;

        /// <summary>
        /// Window styles (GWL_STYLE)
        /// </summary>
        [Flags]
        public enum WindowStyleFlags : uint
        {
            WS_DISABLED = 0x08000000,
            WS_POPUP = 0x80000000
        }

        /// <summary>
        /// Callback of <see cref="EnumChildWindows"/>; returns false to stop the enumeration
        /// </summary>
        public delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

        /// <summary>
        /// Cursor state returned by <see cref="CursorInfo"/>
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct CURSORINFO
        {
            /// <summary>
            /// The native GetCursorInfo reads this as the byte size of the structure before filling
            /// it; CursorInfo sets it from Marshal.SizeOf.
            /// </summary>
            public int cbSize;
            public int flags;
            public IntPtr hCursor;
            public POINT ptScreenPos;
        }

        /// <summary>
        /// Point in screen coordinates
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct POINT
        {
            public int X;
            public int Y;
        }

        [DllImport("user32.dll")]
        public static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern IntPtr SetFocus(IntPtr hWnd);

        /// <summary>
        /// With SetLastError, a failing call's Win32 error code can be read afterwards through
        /// Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter, string lpszClass, string lpszWindow);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern uint GetWindowThreadProcessId(IntPtr hWnd, IntPtr lpdwProcessId);

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int GetWindowTextLength(IntPtr hWnd);

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool EnumChildWindows(IntPtr hwndParent, EnumWindowsProc lpEnumFunc, IntPtr lParam);

        /// <summary>
        /// GetWindowLongPtr is exported only by 64-bit user32.dll, so 32-bit processes use
        /// GetWindowLong; HasWindowStyle chooses between them by IntPtr.Size.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetWindowLong")]
        private static extern int GetWindowLong32(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll", EntryPoint = "GetWindowLongPtr")]
        private static extern IntPtr GetWindowLongPtr64(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll", EntryPoint = "GetCursorInfo")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool GetCursorInfo(ref CURSORINFO pci);

        /// <summary>
        /// True if the window has the given style
        /// </summary>
        public static bool HasWindowStyle(IntPtr hWnd, WindowStyleFlags style)
        {
            // IntPtr.Size is 8 in a 64-bit process. Either result is cut to its low 32 bits, where
            // the style flags lie, and unchecked lets values that are negative or above the uint
            // range convert without throwing.
            var styles = IntPtr.Size == 8
                ? unchecked((uint)GetWindowLongPtr64(hWnd, GWL_STYLE).ToInt64())
                : unchecked((uint)GetWindowLong32(hWnd, GWL_STYLE));
            // Every bit of style must be set. For example, asking for WS_DISABLED|WS_POPUP
            // (0x88000000) on a window that has only WS_POPUP gives 0x80000000, which is not
            // equal, so the result is false.
            return (styles & (uint)style) == (uint)style;
        }

        /// <summary>
        /// Returns the current cursor state
        /// </summary>
        public static CURSORINFO CursorInfo()
        {
            var info = new CURSORINFO();
            // GetCursorInfo reads cbSize first to know the structure's size; the bool it returns
            // is not used here.
            info.cbSize = Marshal.SizeOf(typeof(CURSORINFO));
            GetCursorInfo(ref info);
            return info;
        }
    }
}
