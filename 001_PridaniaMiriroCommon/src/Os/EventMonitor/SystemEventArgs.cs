using System;

namespace Pridania.Miriro.Common.Os.EventMonitor
{
    /// <summary>
    /// Arguments of a system (WinEvent) event
    /// </summary>
    public class SystemEventArgs : EventArgs
    {
        public SystemEventArgs(int eventType, IntPtr windowHandle, int objectId, int childId)
        {
            EventType = eventType;
            WindowHandle = windowHandle;
            ObjectId = objectId;
            ChildId = childId;
        }

        /// <summary>
        /// WinEvent constant of the event (EVENT_SYSTEM_FOREGROUND, ...)
        /// </summary>
        public int EventType { get; private set; }

        /// <summary>
        /// Handle of the window that raised the event
        /// </summary>
        public IntPtr WindowHandle { get; private set; }

        /// <summary>
        /// Object identifier of the event
        /// </summary>
        public int ObjectId { get; private set; }

        /// <summary>
        /// Child identifier of the event
        /// </summary>
        public int ChildId { get; private set; }
    }
}
