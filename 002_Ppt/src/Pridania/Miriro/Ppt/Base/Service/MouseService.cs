/*
 * Listens to mouse input through a MouseHookListener built on AppHooker and re-raises its down,
 * move and up events as MouseDown, MouseMove and MouseUp, tracking IsMouseDown along the way. A
 * left-button release can also schedule MouseLeftUpDelayed. That happens only when the service is
 * not suspended, the event has subscribers, the cursor is outside every registered control, and
 * the foreground window belongs to the main window's thread and is neither a full-page UI host nor
 * a popup with a title. A one-shot timer raises the event 200 ms later, marshalled through
 * InvokerService. A release that arrives while the timer is pending sets
 * NewSelectionOnNextMouseUp, and once the current timer fires this triggers a second firing 100 ms
 * later.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Logging;
using Pridania.Miriro.Common.Service;
using Pridania.Miriro.Common.Utils;
using Pridania.Miriro.Common.Win32;
using Pridania.Miriro.Ppt.Base.UI;
using MouseKeyboardActivityMonitor;
using MouseKeyboardActivityMonitor.WinApi;
using Timer = System.Threading.Timer;

namespace Pridania.Miriro.Ppt.Base.Service
{
    public class MouseService : IDisposable
    {
        /// <summary>
        /// Controls is created empty so callers can register controls right after construction, and
        /// the hook is enabled before the handlers are attached.
        /// </summary>
        public MouseService()
        {
            Controls = new System.Collections.Generic.List<Control>();
            BexMouseHook = new MouseHookListener(new AppHooker());
            BexMouseHook.Enabled = true;
            BexMouseHook.MouseDown += BexMouseHook_MouseDown;
            BexMouseHook.MouseMove += BexMouseHook_MouseMove;
            BexMouseHook.MouseUp += BexMouseHook_MouseUp;
        }
        public event Action<MouseEventArgs> MouseDown;
        public event Action<MouseEventArgs> MouseUp;
        public event Action<MouseEventArgs> MouseMove;
        public event Action MouseLeftUpDelayed;
        public event Action IsMouseDownChanged;
        public bool IsMouseDown => _isMouseDown;

        /// <summary>
        /// Raises IsMouseDownChanged only on a real transition; two MouseDown hooks in a row
        /// without a MouseUp raise it once.
        /// </summary>
        private void SetIsMouseDown(bool isMouseDown)
        {
            if (isMouseDown != _isMouseDown)
            {
                _isMouseDown = isMouseDown;
                IsMouseDownChanged?.Invoke();
            }
        }

        private MouseHookListener BexMouseHook;
        private Timer MouseLeftUpDelayedTimer;

        private void SetupDelayedMouseLeftUp(int milliseconds)
        {
            // A period of -1 ms is Timeout.Infinite, so the timer fires once after the given due
            // time and never repeats.
            MouseLeftUpDelayedTimer = new Timer(OnDelayedMouseLeftUpCallback, null,
                TimeSpan.FromMilliseconds(milliseconds), TimeSpan.FromMilliseconds(-1));
        }

        private void DisposeDelayedMouseUp()
        {
            MouseLeftUpDelayedTimer?.Dispose();
            MouseLeftUpDelayedTimer = null;
        }

        /// <summary>
        /// Runs on a thread-pool thread, so the event is handed to InvokerService; if no invoker
        /// exists or it is not Ready, that firing is dropped but the timer is still cleared.
        /// </summary>
        private void OnDelayedMouseLeftUpCallback(object state)
        {
            try
            {
                var invoker = PridaniaFactory.TryGetInstance<InvokerService>();
                if (invoker?.Ready == true)
                {
                    Action invoked = () =>
                    {
                        MouseLeftUpDelayed?.Invoke();
                    };
                    invoker.Invoke(invoked);
                }

                // Clearing the field before the follow-up check lets SetupDelayedMouseLeftUp
                // install a new timer, and lets later releases see null and start a fresh one.
                DisposeDelayedMouseUp();

                // Example: a release at t=0 starts a 200 ms timer and a second release at t=50
                // sets the flag; at t=200 the event fires and a 100 ms timer starts, so the event
                // fires again near t=300.
                if (NewSelectionOnNextMouseUp)
                {
                    NewSelectionOnNextMouseUp = false;
                    SetupDelayedMouseLeftUp(100);
                }
            }
            catch (Exception ex)
            {
                // After logging, the timer is disposed only when a ShutdownService exists and has
                // not shut down yet.
                PridaniaFactory.GetInstance<ILogger>().LogException(ex);
                var shutdownService = PridaniaFactory.TryGetInstance<ShutdownService>();
                if (shutdownService != null && !shutdownService.IsShutdown)
                {
                    DisposeDelayedMouseUp();
                }
            }
        }

        /// <summary>
        /// Set by releases that arrive while a delayed timer is pending and consumed by the timer
        /// callback; it holds at most one pending repeat however many releases occurred.
        /// </summary>
        private bool NewSelectionOnNextMouseUp;
        private bool _isMouseDown;

        private void BexMouseHook_MouseDown(object sender, MouseEventArgs e)
        {
            Execute.Call(() =>
            {
                SetIsMouseDown(true);
                MouseDown?.Invoke(e);
            });
        }

        private void BexMouseHook_MouseUp(object sender, MouseEventArgs e)
        {
            Execute.Call(() =>
            {
                SetIsMouseDown(false);
                MouseUp?.Invoke(e);

                // Only left-button releases can schedule the delayed event, and Suspend blocks
                // scheduling without blocking the MouseUp event raised just above.
                if (e.Button == System.Windows.Forms.MouseButtons.Left && !Suspend)
                {
                    // No timer is started unless someone is subscribed to MouseLeftUpDelayed.
                    if (MouseLeftUpDelayed?.GetInvocationList().Count() > 0)
                    {
                        var pos = System.Windows.Forms.Cursor.Position;
                        // A release whose screen position falls inside the client area of any
                        // registered control ends handling here.
                        foreach (var control in Controls)
                        {
                            if (control.RectangleToScreen(control.ClientRectangle).Contains(pos))
                            {
                                return;
                            }
                        }
                        // Compares the thread of the main window with the thread of the current
                        // foreground window, so only windows owned by the main window's thread go
                        // on to the checks below.
                        var myThreadId = User32.GetWindowThreadProcessId(PridaniaFactory.GetInstance<ThisAddIn>().MainWindowHandle, IntPtr.Zero);
                        var buttonBla = User32.GetForegroundWindow();
                        var threadId = User32.GetWindowThreadProcessId(buttonBla, IntPtr.Zero);
                        if (myThreadId == threadId)
                        {
                            // if fullpage UI is open don't interrupt 
                            if (CalloutService.MainWindowHasFullPageUIHost(buttonBla))
                            {
                                return;
                            }
                            // A popup whose title text is non-empty ends handling; an untitled
                            // popup takes the same scheduling path as a non-popup window.
                            if (User32.HasWindowStyle(buttonBla, User32.WindowStyleFlags.WS_POPUP))
                            {
                                if (User32.GetWindowTextLength(buttonBla) > 0)
                                {
                                    return;
                                }
                                else
                                {
                                    // While a timer is pending it keeps its original due time and
                                    // only the repeat flag is set.
                                    if (MouseLeftUpDelayedTimer == null)
                                    {
                                        SetupDelayedMouseLeftUp(200);
                                    }
                                    else
                                    {
                                        NewSelectionOnNextMouseUp = true;
                                    }
                                }
                            }
                            else
                            {
                                if (MouseLeftUpDelayedTimer == null)
                                {
                                    SetupDelayedMouseLeftUp(200);
                                }
                                else
                                {
                                    NewSelectionOnNextMouseUp = true;
                                }
                            }
                        }
                    }
                }
            });
        }

        private void BexMouseHook_MouseMove(object sender, MouseEventArgs e)
        {
            Execute.Call(() =>
            {
                MouseMove?.Invoke(e);
            });
        }

        /// <summary>
        /// Controls registered here act as exclusion zones for the delayed left-up event, matched
        /// by screen rectangle on each release.
        /// </summary>
        public System.Collections.Generic.List<Control> Controls { get; }
        /// <summary>
        /// When true, left releases still raise MouseUp but never schedule MouseLeftUpDelayed.
        /// </summary>
        public bool Suspend { get; set; }

        /// <summary>
        /// Nulling the hook makes a second Dispose skip it, and the pending timer is disposed and
        /// cleared as well.
        /// </summary>
        public void Dispose()
        {
            if (BexMouseHook != null)
            {
                BexMouseHook.Dispose();
                BexMouseHook = null;
            }
            DisposeDelayedMouseUp();
        }
    }
}
