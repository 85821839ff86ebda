using System;

namespace Pridania.Miriro.Common.Contracts
{
    /// <summary>
    /// Creates and finds the task panes of the host's active window
    /// </summary>
    public interface ITaskPaneService
    {
        /// <summary>
        /// Returns the task pane of the given control type in the active window, created if there is none yet
        /// </summary>
        /// <param name="active">True to create the pane when the active window has none</param>
        /// <param name="paneType">Type (or interface) of the control shown in the pane</param>
        ITaskPaneHolder Pane(bool active, Type paneType);
    }
}
