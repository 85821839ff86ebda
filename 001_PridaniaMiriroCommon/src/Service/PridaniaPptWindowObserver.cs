/*
 * Turns global window hook notifications into one WindowChanged event carrying PowerPoint's window
 * position and size. The custom event accessor subscribes to HookManager's move-or-resize,
 * foreground-change and minimize events when the first handler is added. It unsubscribes when the
 * last handler is removed, and Dispose also unsubscribes. Each hook notification reaches the
 * current handlers with arguments built by CreateWindowEventArgs.
 */
using System;
using Pridania.Miriro.Common.Events;
using Pridania.Miriro.Common.Os.EventMonitor;
using Microsoft.Office.Interop.PowerPoint;
using Application = Microsoft.Office.Interop.PowerPoint.Application;

namespace Pridania.Miriro.Common.Service
{
    public class PridaniaPptWindowObserver : IDisposable
    {
        /// <summary>
        /// Backing delegate for WindowChanged; the accessors use null to mean no subscribers and
        /// therefore no hooks attached.
        /// </summary>
        private EventHandler<WindowEventArgs> _actionWindowChanged;

        public void Dispose()
        {
            ExitHandlers();
        }

        public void InitHandlers()
        {
            HookManager.WindowMoveOrResize += HookManagerOnWindowResizedOrMoved;
            HookManager.ForegroundWindowChanged += HookManagerOnForegroundWindowChanged;
            HookManager.WindowMinimize += HookManagerOnWindowMinimized;
        }

        private void HookManagerOnWindowMinimized(object sender, SystemEventArgs systemEventArgs)
        {
            if (_actionWindowChanged != null) {
                _actionWindowChanged(this, CreateWindowEventArgs(systemEventArgs));
            }
        }

        public void ExitHandlers()
        {
            HookManager.WindowMinimize -= HookManagerOnWindowMinimized;
            HookManager.ForegroundWindowChanged -= HookManagerOnForegroundWindowChanged;
            HookManager.WindowMoveOrResize -= HookManagerOnWindowResizedOrMoved;
        }

        /// <summary>
        /// All three hook handlers do the same thing, so subscribers cannot tell which kind of
        /// change occurred.
        /// </summary>
        private void HookManagerOnForegroundWindowChanged(object sender, SystemEventArgs systemEventArgs)
        {
            if (_actionWindowChanged != null) {
                _actionWindowChanged(this, CreateWindowEventArgs(systemEventArgs));
            }
        }

        private void HookManagerOnWindowResizedOrMoved(object sender, SystemEventArgs systemEventArgs)
        {
            if (_actionWindowChanged != null) {
                _actionWindowChanged(this, CreateWindowEventArgs(systemEventArgs));
            }
        }

        /// <summary>
        /// Reads the geometry of the PowerPoint Application from the factory at the moment of the
        /// hook event. The event counts as focused on PowerPoint when the hooked window handle
        /// equals the main window handle from ActiveWindowService.
        /// </summary>
        private static WindowEventArgs CreateWindowEventArgs(SystemEventArgs systemEventArgs)
        {
            var app = PridaniaFactory.GetInstance<Application>();
            var activeWindowService = PridaniaFactory.TryGetInstance<ActiveWindowService>();
            return new WindowEventArgs() {
                Left = app.Left,
                Top = app.Top,
                Height = app.Height,
                Width = app.Width,
                CurrentWindow = systemEventArgs.WindowHandle,
                IsCurrentPptApplicationFocused = systemEventArgs.WindowHandle == activeWindowService.MainWindowHandle(),
            };
        }

        public event EventHandler<WindowEventArgs> WindowChanged
        {
            add
            {
                // Hooks are attached only when the handler list goes from empty to non-empty, so a
                // second handler does not hook twice.
                if (_actionWindowChanged == null) {
                    InitHandlers();
                }

                _actionWindowChanged += value;
            }
            remove
            {
                _actionWindowChanged -= value;
                // Removing the last handler leaves the delegate null, which detaches the hooks; a
                // later add attaches them again.
                if (_actionWindowChanged == null) {
                    ExitHandlers();
                }
            }
        }
    }
}
