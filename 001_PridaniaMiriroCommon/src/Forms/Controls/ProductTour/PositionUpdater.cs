using Pridania.Miriro.Common.Model;
using Pridania.Miriro.Common.Model.ProductTour;
using Pridania.Miriro.Common.Service;
using Pridania.Miriro.Common.Utils;
using Pridania.Miriro.Common.Win32;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Forms;


namespace Pridania.Miriro.Common.Forms.Controls.ProductTour
{
    /// <summary>
    /// Postion updater for product guide controls, so show when product guide is opened and main window is shown
    /// and hide then backstage is opened or main window changes size
    /// </summary>
    public class PositionUpdater : IDisposable
    {
        // Tick Timer
        private const int TIMER_INTERVAL = 150;
        /// <summary>
        /// WinForms timer, so Tick runs on the creating thread's message loop every 150 ms.
        /// </summary>
        private Timer _updateTimer;

        // Window watcher for backstage
        private NativeWindowEventWatcher _nativeWindowEventObserver;

        // Window position and size
        private Point _currentLocation;
        /// <summary>
        /// The last applied size. It is also reused as the fallback size while the container is
        /// hidden, so hiding alone does not count as a resize.
        /// </summary>
        private double _actualWidth;
        private double _actualHeight;

        // Recover from overlay
        private bool _isHidingFromOverlay;

        // Main window frame handle -> popups will be shown on this window
        private IntPtr _mainWindowFrameHandle;

        // Determine if we are in backstage
        private bool _backstageOpened;

        
        /// <summary>
        /// Create an update and start it. It will try to show/hide the container if needed.
        /// </summary>
        /// <param name="container">Balloo tip container/popup</param>
        /// <param name="currentStep">Product guide step</param>
        /// <param name="supportedWindows">Windows where product guide can be displayed</param>
        /// <param name="hWnd">Main window identifier for PPT window</param>
        /// <param name="frameClass">Frame class</param>
        public PositionUpdater(NotifiableObject<IProductGuideContainer> container, NotifiableObject<ProductGuideStep> currentStep, IntPtr[] supportedWindows, int hWnd, string frameClass)
        {
            // Setup timer
            _updateTimer = new Timer { Interval = TIMER_INTERVAL };
            _updateTimer.Tick += (s, e) =>
            {
                // Runs in CatchAndLogError mode on every tick.
                Execute.Call(() =>
                {
                    var foreground = User32.GetForegroundWindow();
                    // The handle is resolved lazily and retried on each tick while it is still
                    // zero.
                    if (_mainWindowFrameHandle == IntPtr.Zero)
                        _mainWindowFrameHandle = PridaniaFactory.TryGetInstance<ActiveWindowService>().MainWindowHandle();

                    // The step is shown only outside the backstage and only while the main frame
                    // or a supported window is in front.
                    if (!_backstageOpened && (foreground == _mainWindowFrameHandle || supportedWindows.Contains(foreground)))
                    {
                        var popupContainer = container.Value.ParentContainer();

                        var location = new Point(0, 0);
                        double width = 0, height = 0;
                        // A hidden container has no screen position. In that case the main
                        // window's rectangle supplies the location.
                        if (popupContainer.IsVisible)
                        {
                            location = popupContainer.PointToScreen(new Point(0, 0));
                            width = popupContainer.ActualWidth;
                            height = popupContainer.ActualHeight;
                        }
                        else
                        {
                            // fallback if window is hidden
                            var windowRect = Os.ScreenUtils.GetWindowRect(PridaniaFactory.GetInstance<ActiveWindowService>().MainWindowHandle());
                            location = new Point(windowRect.X, windowRect.Y);
                            width = _actualWidth;
                            height = _actualHeight;
                        }

                        // ShowStep closes and reopens the popup, so it is only called after a
                        // move, a resize beyond 0.1, or a previous hide. Otherwise every tick
                        // would reopen it.
                        if (_isHidingFromOverlay || (_currentLocation != location || Math.Abs(_actualWidth - width) > 0.1 || Math.Abs(_actualHeight - height) > 0.1))
                        {
                            _currentLocation = location;
                            _actualHeight = height;
                            _actualWidth = width;

                            container.Value.ShowStep(currentStep.Value);

                            _isHidingFromOverlay = false;
                        }
                    }
                    else
                    {
                        container.Value.HideStep(currentStep.Value);
                        // This forces a re-show the next time the window is in front, even if
                        // nothing moved.
                        _isHidingFromOverlay = true;
                    }
                }, Execute.CatchMode.CatchAndLogError);
            };
            _updateTimer.Start();

            // Track backstage
            _nativeWindowEventObserver = new NativeWindowEventWatcher(hWnd, frameClass);
            _nativeWindowEventObserver.RaiseBackstageOpened += OnBackstageOpened;
            _nativeWindowEventObserver.RaiseBackstageClosed += OnBackstageClosed;
        }

        // Event called when backstage is opened
        private void OnBackstageOpened(object sender, EventArgs e)
        {
            _backstageOpened = true;
        }

        // Event called when backstage is closed
        private void OnBackstageClosed(object sender, EventArgs e)
        {
            _backstageOpened = false;
        }

        /// <summary>
        /// Dispose updated and all assosiated taks including watchers
        /// </summary>
        public void Dispose()
        {
            // Handlers are detached before the watcher is disposed.
            _nativeWindowEventObserver.RaiseBackstageOpened -= OnBackstageOpened;
            _nativeWindowEventObserver.RaiseBackstageClosed -= OnBackstageClosed;

            _nativeWindowEventObserver?.Dispose();
            if (_updateTimer != null)
            {
                _updateTimer.Stop();
                _updateTimer.Dispose();
                // Nulled so a second Dispose skips the timer.
                _updateTimer = null;
            }
        }
    }
}
