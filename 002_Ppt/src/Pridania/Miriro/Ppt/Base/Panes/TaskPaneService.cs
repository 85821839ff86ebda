/*
 * Keeps a list of task panes, each paired with the handle of the window that was active when it
 * was made, and creates a pane on first request. Pane looks up a pane by type, either in the
 * active window or in any window. When none is found and creation is allowed, it creates one in
 * the active window. Create builds the control through the factory, adds it to the add-in's
 * CustomTaskPane collection and lets the pane set up its host. A pane leaves the list when its
 * control is disposed, and one lock guards the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Tools;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Contracts;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Service;

namespace Pridania.Miriro.Ppt.Base.Panes
{
    /// <summary>
    /// Creates the add-in's task panes, one of a type for each PowerPoint window, and finds them again
    /// </summary>
    public class TaskPaneService : ITaskPaneService
    {
        private readonly object _lock = new object();
        private readonly List<Tuple<IntPtr, IPridaniaTaskPane>> _panes = new List<Tuple<IntPtr, IPridaniaTaskPane>>();
        /// <summary>
        /// Set by the second constructor; otherwise Collection fetches it from the add-in on first
        /// use.
        /// </summary>
        private CustomTaskPaneCollection _collection;

        public TaskPaneService()
        {
        }

        public TaskPaneService(CustomTaskPaneCollection collection)
        {
            _collection = collection;
        }

        /// <summary>
        /// Returns the pane of the given type
        /// </summary>
        /// <param name="active">True for the pane of the active window, false for the one of any window</param>
        /// <param name="ensureExistence">True to create the pane in the active window when there is none</param>
        public T Pane<T>(bool active = true, bool ensureExistence = true) where T : IPridaniaTaskPane
        {
            return (T)Pane(active, ensureExistence, typeof(T));
        }

        public ITaskPaneHolder Pane(bool active, Type paneType)
        {
            return Pane(active, true, paneType);
        }

        public ErrorPane ErrorPane()
        {
            return Pane<ErrorPane>();
        }

        public ColorPane ColorPane()
        {
            return Pane<ColorPane>();
        }

        public LicensePane LicensePane()
        {
            return Pane<LicensePane>();
        }

        /// <summary>
        /// Calls the action with the host pane of each pane of the type, in all windows
        /// </summary>
        public void ExecuteForPanesOfType<T>(Action<CustomTaskPane> action) where T : IPridaniaTaskPane
        {
            IPridaniaTaskPane[] panes;
            lock (_lock)
            {
                // The matching panes are copied under the lock and the action runs outside it, so
                // an action that creates or disposes panes does not change the list while it is
                // being walked.
                panes = _panes.Select(p => p.Item2).Where(p => p is T).ToArray();
            }

            foreach (IPridaniaTaskPane pane in panes)
            {
                action(pane.Pane);
            }
        }

        private IPridaniaTaskPane Pane(bool active, bool ensureExistence, Type paneType)
        {
            // Read outside the lock. It is IntPtr.Zero when no ActiveWindowService is registered,
            // and all panes created then share that key.
            IntPtr window = ActiveWindow();
            lock (_lock)
            {
                // With active false the window is ignored and the first pane of the type in list
                // order is returned; IsInstanceOfType also matches subclasses of paneType.
                IPridaniaTaskPane pane = _panes
                    .Where(p => !active || p.Item1 == window)
                    .Select(p => p.Item2)
                    .FirstOrDefault(paneType.IsInstanceOfType);
                // With ensureExistence false and no match, null is returned.
                if (pane == null && ensureExistence)
                {
                    // Create runs while the lock is held, so two threads asking for the same
                    // missing pane cannot both create one.
                    pane = Create(window, paneType);
                }

                return pane;
            }
        }

        private IPridaniaTaskPane Create(IntPtr window, Type paneType)
        {
            var control = (UserControl)PridaniaFactory.CreateByType(paneType);
            var pane = (IPridaniaTaskPane)control;
            // For example, ErrorPane is titled "miriro | Error" from its TaskPaneAttribute, and a
            // class without the attribute gets its type name.
            string title = control.GetType().Attribute<TaskPaneAttribute>()?.Title ?? control.GetType().Name;
            CustomTaskPane customTaskPane = Collection().Add(control, title);
            // The pane is listed before SetupPane runs, so a lookup made during setup already
            // finds it.
            _panes.Add(Tuple.Create(window, pane));
            // Disposing the control removes its entry, so disposed panes are not returned again.
            control.Disposed += (sender, args) => Remove(pane);
            pane.SetupPane(customTaskPane);
            return pane;
        }

        private void Remove(IPridaniaTaskPane pane)
        {
            lock (_lock)
            {
                _panes.RemoveAll(p => p.Item2 == pane);
            }
        }

        private static IntPtr ActiveWindow()
        {
            return PridaniaFactory.TryGetInstance<ActiveWindowService>()?.Handle() ?? IntPtr.Zero;
        }

        private CustomTaskPaneCollection Collection()
        {
            return _collection ?? (_collection = AddInTaskPanes());
        }

        private static CustomTaskPaneCollection AddInTaskPanes()
        {
            return AddInContext.GetThisAddIn().customTaskPanes;
        }
    }
}
