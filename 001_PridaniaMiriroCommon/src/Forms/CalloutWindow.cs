using System;
using System.Windows;
using System.Windows.Media;
using Pridania.Miriro.Common.Win32;

namespace Pridania.Miriro.Common.Forms
{
    /// <summary>
    /// Base of the borderless windows shown over the host's document window next to the selection
    /// (context menus, previews); hidden while the host's backstage is open
    /// </summary>
    public class CalloutWindow : Window, IDisposable
    {
        private NativeWindowEventWatcher _windowEventWatcher;
        private bool _hiddenByBackstage;

        public CalloutWindow(int hWnd, string frameClass)
        {
            HWnd = hWnd;
            FrameClass = frameClass;
            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
            AllowsTransparency = true;
            Background = Brushes.Transparent;
            ShowInTaskbar = false;
            ShowActivated = false;
            Topmost = true;

            _windowEventWatcher = new NativeWindowEventWatcher(hWnd, frameClass);
            _windowEventWatcher.RaiseBackstageOpened += OnBackstageOpened;
            _windowEventWatcher.RaiseBackstageClosed += OnBackstageClosed;
            Closed += (sender, args) => Dispose();
        }

        /// <summary>
        /// Main window of the host application
        /// </summary>
        public int HWnd { get; }

        /// <summary>
        /// Window class of the host's document frame
        /// </summary>
        public string FrameClass { get; }

        private void OnBackstageOpened(object sender, EventArgs e)
        {
            if (IsVisible)
            {
                _hiddenByBackstage = true;
                Hide();
            }
        }

        private void OnBackstageClosed(object sender, EventArgs e)
        {
            if (_hiddenByBackstage)
            {
                _hiddenByBackstage = false;
                Show();
            }
        }

        public void Dispose()
        {
            if (_windowEventWatcher != null)
            {
                _windowEventWatcher.RaiseBackstageOpened -= OnBackstageOpened;
                _windowEventWatcher.RaiseBackstageClosed -= OnBackstageClosed;
                _windowEventWatcher.Dispose();
                _windowEventWatcher = null;
            }
        }
    }
}
