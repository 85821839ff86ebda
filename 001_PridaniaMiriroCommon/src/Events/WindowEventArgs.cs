using System;

namespace Pridania.Miriro.Common.Events
{
    /// <summary>
    /// Describes a change of a host application window (moved, resized, minimized or focus changed)
    /// </summary>
    public class WindowEventArgs : EventArgs
    {
        /// <summary>
        /// Left position of the host application window
        /// </summary>
        public float Left { get; set; }

        /// <summary>
        /// Top position of the host application window
        /// </summary>
        public float Top { get; set; }

        /// <summary>
        /// Width of the host application window
        /// </summary>
        public float Width { get; set; }

        /// <summary>
        /// Height of the host application window
        /// </summary>
        public float Height { get; set; }

        /// <summary>
        /// Handle of the window that raised the change
        /// </summary>
        public IntPtr CurrentWindow { get; set; }

        /// <summary>
        /// True if the window that raised the change is the main window of the host application
        /// </summary>
        public bool IsCurrentPptApplicationFocused { get; set; }
    }
}
