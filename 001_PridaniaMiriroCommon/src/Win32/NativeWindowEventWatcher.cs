/*
 * Detects when the host application's backstage window is shown or hidden. It installs an
 * out-of-context WinEvent hook for show and hide events, limited to the host's process when a main
 * window handle is given. The callback keeps only window-level events on backstage-class windows
 * whose root is the main window, or a frame of the given class, and raises the opened or closed
 * event. Dispose removes the hook.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Pridania.Miriro.Common.Win32
{
    /// <summary>
    /// Watches the windows of the host application and raises events when its backstage
    /// (the full page "File" view, window class FullpageUIHost) is opened or closed.
    /// </summary>
    public class NativeWindowEventWatcher : IDisposable
    {
        private const string BackstageClassName = "FullpageUIHost";

        /// <summary>
        /// The hook range runs from SHOW to HIDE, and the two values are adjacent, so only these
        /// two event kinds reach the callback.
        /// </summary>
        private const int EVENT_OBJECT_SHOW = 0x8002;
        private const int EVENT_OBJECT_HIDE = 0x8003;
        /// <summary>
        /// Marks events about a window itself rather than about its child objects.
        /// </summary>
        private const int OBJID_WINDOW = 0;
        /// <summary>
        /// With this flag the callback runs in this process, on the thread that set the hook, and
        /// that thread must pump messages.
        /// </summary>
        private const uint WINEVENT_OUTOFCONTEXT = 0x0000;
        private const uint GA_ROOT = 2;

        private delegate void WinEventDelegate(IntPtr hWinEventHook, int eventType, IntPtr hwnd, int idObject, int idChild, uint dwEventThread, uint dwmsEventTime);

        [DllImport("user32.dll")]
        private static extern IntPtr SetWinEventHook(int eventMin, int eventMax, IntPtr hmodWinEventProc, WinEventDelegate lpfnWinEventProc, uint idProcess, uint idThread, uint dwFlags);

        [DllImport("user32.dll")]
        private static extern bool UnhookWinEvent(IntPtr hWinEventHook);

        [DllImport("user32.dll")]
        private static extern IntPtr GetAncestor(IntPtr hwnd, uint gaFlags);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);

        private readonly IntPtr _mainWindow;
        private readonly string _frameClass;
        /// <summary>
        /// Held in a field so the delegate handed to native code is not garbage collected while the
        /// hook can still call it.
        /// </summary>
        private readonly WinEventDelegate _winEventProc;
        private IntPtr _hook;

        /// <summary>
        /// Starts watching the windows of the host application
        /// </summary>
        /// <param name="hWnd">Main window of the host application</param>
        /// <param name="frameClass">Window class of the host application's main frame</param>
        public NativeWindowEventWatcher(int hWnd, string frameClass)
        {
            _mainWindow = new IntPtr(hWnd);
            _frameClass = frameClass;
            _winEventProc = OnWinEvent;

            // Stays 0 without a main window, and 0 makes the hook report events from every
            // process.
            uint processId = 0;
            if (_mainWindow != IntPtr.Zero)
            {
                GetWindowThreadProcessId(_mainWindow, out processId);
            }
            // A thread id of 0 means all threads of the chosen process or processes.
            _hook = SetWinEventHook(EVENT_OBJECT_SHOW, EVENT_OBJECT_HIDE, IntPtr.Zero, _winEventProc, processId, 0, WINEVENT_OUTOFCONTEXT);
        }

        /// <summary>
        /// Raised when the backstage is opened
        /// </summary>
        public event EventHandler RaiseBackstageOpened;

        /// <summary>
        /// Raised when the backstage is closed
        /// </summary>
        public event EventHandler RaiseBackstageClosed;

        /// <summary>
        /// Stop watching
        /// </summary>
        public void Dispose()
        {
            if (_hook != IntPtr.Zero)
            {
                UnhookWinEvent(_hook);
                // Zeroing the handle makes a second Dispose do nothing.
                _hook = IntPtr.Zero;
            }
        }

        private void OnWinEvent(IntPtr hWinEventHook, int eventType, IntPtr hwnd, int idObject, int idChild, uint dwEventThread, uint dwmsEventTime)
        {
            // The integer checks run first, so the class name lookup and the ancestor walk are
            // reached only for non-null window-level events.
            if (idObject != OBJID_WINDOW || hwnd == IntPtr.Zero || ClassName(hwnd) != BackstageClassName || !BelongsToMainWindow(hwnd))
            {
                return;
            }

            if (eventType == EVENT_OBJECT_SHOW)
            {
                RaiseBackstageOpened?.Invoke(this, EventArgs.Empty);
            }
            else if (eventType == EVENT_OBJECT_HIDE)
            {
                RaiseBackstageClosed?.Invoke(this, EventArgs.Empty);
            }
        }

        private bool BelongsToMainWindow(IntPtr hwnd)
        {
            // GA_ROOT walks up to the top-level window, so a backstage hosted inside the frame is
            // compared with the main window handle.
            var root = GetAncestor(hwnd, GA_ROOT);
            if (_mainWindow != IntPtr.Zero)
            {
                return root == _mainWindow;
            }
            // Without a main window handle, the root's class decides. With no frame class either,
            // any backstage window counts.
            return string.IsNullOrEmpty(_frameClass) || ClassName(root) == _frameClass;
        }

        private static string ClassName(IntPtr hwnd)
        {
            // 256 characters matches the maximum window class name length, and GetClassName
            // truncates anything longer.
            var buffer = new StringBuilder(256);
            User32.GetClassName(hwnd, buffer, buffer.Capacity);
            return buffer.ToString();
        }
    }
}
