using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Pridania.Miriro.Common.Os.EventMonitor
{
    /// <summary>
    /// Raises events for system wide window changes (WinEvent hooks).
    /// A hook is set when the first handler subscribes to its event and removed when the last one leaves.
    /// The hooks are out of context, so the subscribing thread must run a message loop.
    /// </summary>
    public static class HookManager
    {
        /// <summary>
        /// Start and end of each pair are adjacent codes, so one hook's range covers both.
        /// </summary>
        private const int EVENT_SYSTEM_FOREGROUND = 0x0003;
        private const int EVENT_SYSTEM_MOVESIZESTART = 0x000A;
        private const int EVENT_SYSTEM_MOVESIZEEND = 0x000B;
        private const int EVENT_SYSTEM_MINIMIZESTART = 0x0016;
        private const int EVENT_SYSTEM_MINIMIZEEND = 0x0017;

        /// <summary>
        /// Out of context: the callback runs in this process, through the message loop of the
        /// thread that set the hook.
        /// </summary>
        private const uint WINEVENT_OUTOFCONTEXT = 0x0000;

        private delegate void WinEventDelegate(IntPtr hWinEventHook, int eventType, IntPtr hwnd, int idObject, int idChild, uint dwEventThread, uint dwmsEventTime);

        [DllImport("user32.dll")]
        private static extern IntPtr SetWinEventHook(int eventMin, int eventMax, IntPtr hmodWinEventProc, WinEventDelegate lpfnWinEventProc, uint idProcess, uint idThread, uint dwFlags);

        [DllImport("user32.dll")]
        private static extern bool UnhookWinEvent(IntPtr hWinEventHook);

        // Kept in a field so that the garbage collector does not free the callback while a hook uses it
        private static readonly WinEventDelegate _winEventProc = OnWinEvent;

        /// <summary>
        /// Guards the hook state and the handler lists, since handlers may subscribe and leave from
        /// any thread.
        /// </summary>
        private static readonly object _lock = new object();

        private static readonly SystemEventHook _foregroundHook = new SystemEventHook(EVENT_SYSTEM_FOREGROUND, EVENT_SYSTEM_FOREGROUND);
        private static readonly SystemEventHook _moveSizeHook = new SystemEventHook(EVENT_SYSTEM_MOVESIZESTART, EVENT_SYSTEM_MOVESIZEEND);
        private static readonly SystemEventHook _minimizeHook = new SystemEventHook(EVENT_SYSTEM_MINIMIZESTART, EVENT_SYSTEM_MINIMIZEEND);

        // Handlers subscribed to each hook
        private static readonly Dictionary<SystemEventHook, List<EventHandler<SystemEventArgs>>> _handlers = new Dictionary<SystemEventHook, List<EventHandler<SystemEventArgs>>>();

        /// <summary>
        /// Raised when another window comes to the foreground
        /// </summary>
        public static event EventHandler<SystemEventArgs> ForegroundWindowChanged
        {
            add { Subscribe(_foregroundHook, value); }
            remove { Unsubscribe(_foregroundHook, value); }
        }

        /// <summary>
        /// Raised when a window starts or ends being moved or resized
        /// </summary>
        public static event EventHandler<SystemEventArgs> WindowMoveOrResize
        {
            add { Subscribe(_moveSizeHook, value); }
            remove { Unsubscribe(_moveSizeHook, value); }
        }

        /// <summary>
        /// Raised when a window is minimized or restored from minimized
        /// </summary>
        public static event EventHandler<SystemEventArgs> WindowMinimize
        {
            add { Subscribe(_minimizeHook, value); }
            remove { Unsubscribe(_minimizeHook, value); }
        }

        private static void Subscribe(SystemEventHook hook, EventHandler<SystemEventArgs> handler)
        {
            lock (_lock)
            {
                if (handler == null)
                {
                    return;
                }

                // Each subscription is also recorded in the list, whose count decides unhooking; a
                // handler added twice counts twice.
                hook.SystemEventRaised += handler;
                Handlers(hook).Add(handler);
                // Only the first subscriber sets the native hook, on its own thread.
                if (!hook.IsActive)
                {
                    hook.IsActive = true;
                    // idProcess and idThread 0 take events from every process and thread; the
                    // rooted delegate field is passed, not a new method group.
                    hook.Handle = SetWinEventHook(hook.EventMin, hook.EventMax, IntPtr.Zero, _winEventProc, 0, 0, WINEVENT_OUTOFCONTEXT);
                }
            }
        }

        private static void Unsubscribe(SystemEventHook hook, EventHandler<SystemEventArgs> handler)
        {
            lock (_lock)
            {
                // A handler not in the list is ignored, so an unmatched remove cannot lower the
                // count or unhook.
                if (handler == null || !Handlers(hook).Remove(handler))
                {
                    return;
                }

                hook.SystemEventRaised -= handler;
                // The native hook goes when the last handler leaves; the hook can be set again by
                // the next subscriber.
                if (hook.IsActive && SubscriberCount(hook) == 0)
                {
                    if (hook.HasHandle)
                    {
                        UnhookWinEvent(hook.Handle);
                    }
                    hook.Handle = IntPtr.Zero;
                    hook.IsActive = false;
                }
            }
        }

        private static int SubscriberCount(SystemEventHook hook)
        {
            return Handlers(hook).Count;
        }

        /// <summary>
        /// Creates the list on first use, so every hook always has one.
        /// </summary>
        private static List<EventHandler<SystemEventArgs>> Handlers(SystemEventHook hook)
        {
            List<EventHandler<SystemEventArgs>> list;
            if (!_handlers.TryGetValue(hook, out list))
            {
                list = new List<EventHandler<SystemEventArgs>>();
                _handlers[hook] = list;
            }
            return list;
        }

        /// <summary>
        /// Runs on the thread that set the hook. At most one event is raised: the first hook whose
        /// handle matches, or else an active one whose range holds the event type.
        /// </summary>
        private static void OnWinEvent(IntPtr hWinEventHook, int eventType, IntPtr hwnd, int idObject, int idChild, uint dwEventThread, uint dwmsEventTime)
        {
            // One argument object is built and handed to whichever hook matches.
            var args = new SystemEventArgs(eventType, hwnd, idObject, idChild);
            foreach (var hook in new[] { _foregroundHook, _moveSizeHook, _minimizeHook })
            {
                if (hook.Handle == hWinEventHook || (hook.IsActive && hook.EventMin <= eventType && eventType <= hook.EventMax))
                {
                    hook.Raise(args);
                    return;
                }
            }
        }
    }
}
