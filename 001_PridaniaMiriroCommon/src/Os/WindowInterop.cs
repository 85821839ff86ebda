/*
 * Thin wrappers over Win32 window functions that read a window's class name, title and owning
 * process id and get the object the window exposes through accessibility. Each public method
 * returns an empty string, zero or null for a zero handle without making any native call.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Pridania.Miriro.Common.Os
{
    internal static class WindowInterop
    {
        [DllImport("oleacc.dll", EntryPoint = "AccessibleObjectFromWindow")]
        private static extern int AccessibleObjectFromWindow(IntPtr hwnd, uint objectId, ref Guid interfaceId, [In, Out, MarshalAs(UnmanagedType.IUnknown)] ref object nativeObject);

        [DllImport("user32.dll", EntryPoint = "GetWindowThreadProcessId", SetLastError = true)]
        private static extern void GetWindowThreadProcessId(IntPtr hwnd, out uint processId);

        [DllImport("USER32.DLL", EntryPoint = "GetWindowText")]
        private static extern int GetWindowText(IntPtr hwnd, StringBuilder text, int maxCount);

        [DllImport("user32.dll", EntryPoint = "GetClassName", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int GetClassName(IntPtr hwnd, StringBuilder className, int maxCount);

        /// <summary>
        /// Object id and interface id passed by reference to AccessibleObjectFromWindow in
        /// GetNativeObject.
        /// </summary>
        private static uint _objectIdNativeOm = 0xFFFFFFF0u;
        private static Guid _interfaceId = new Guid("00000000-0000-0000-0000-000000000000");
        /// <summary>
        /// Buffer capacity for class names and titles; the native calls cut longer text to fit this
        /// buffer, including its terminating null.
        /// </summary>
        private static int _bufferSize = 128;

        public static string GetWindowClassName(IntPtr hwnd)
        {
            if (IntPtr.Zero == hwnd)
            {
                return string.Empty;
            }
            StringBuilder buffer = new StringBuilder(_bufferSize);
            GetClassName(hwnd, buffer, _bufferSize);
            return buffer.ToString();
        }

        public static string GetWindowTitle(IntPtr hwnd)
        {
            if (IntPtr.Zero == hwnd)
            {
                return string.Empty;
            }
            StringBuilder buffer = new StringBuilder(_bufferSize);
            GetWindowText(hwnd, buffer, _bufferSize);
            return buffer.ToString();
        }

        public static IntPtr GetProcessId(IntPtr hwnd)
        {
            if (IntPtr.Zero == hwnd)
            {
                return IntPtr.Zero;
            }
            uint processId = 0u;
            GetWindowThreadProcessId(hwnd, out processId);
            // A zero id, the value it starts with, is reported as IntPtr.Zero, the same result as
            // an empty handle.
            if (processId != 0u)
            {
                return new IntPtr((long)processId);
            }
            return IntPtr.Zero;
        }

        public static object GetNativeObject(IntPtr hwnd)
        {
            if (IntPtr.Zero == hwnd)
            {
                return null;
            }
            object nativeObject = new object();
            // A return of 0 means success; any other result gives null, so the placeholder object
            // assigned above is never returned.
            if (AccessibleObjectFromWindow(hwnd, _objectIdNativeOm, ref _interfaceId, ref nativeObject) == 0)
            {
                return nativeObject;
            }
            return null;
        }
    }
}
