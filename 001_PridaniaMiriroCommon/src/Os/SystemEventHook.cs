/*
 * Holds the settings of one system event hook (an event range, a native handle that is zero until
 * assigned, and an active flag) and forwards event notifications to subscribers.
 */
using System;

namespace Pridania.Miriro.Common.Os
{
    internal sealed class SystemEventHook
    {
        public SystemEventHook(int eventMin, int eventMax)
        {
            Handle = IntPtr.Zero;
            EventMin = eventMin;
            EventMax = eventMax;
        }

        public event EventHandler<EventMonitor.SystemEventArgs> SystemEventRaised;

        public IntPtr Handle { get; set; }

        public int EventMin { get; set; }

        public int EventMax { get; set; }

        public bool IsActive { get; set; }

        public bool HasHandle
        {
            get { return Handle != IntPtr.Zero; }
        }

        public void Raise(EventMonitor.SystemEventArgs args)
        {
            // With no subscribers Raise does nothing, and handlers always receive a null sender.
            if (SystemEventRaised != null)
            {
                SystemEventRaised(null, args);
            }
        }
    }
}
