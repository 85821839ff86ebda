/*
 * Keeps one task pane control per requested type. Pane searches the panes already made. When asked
 * to, it creates a missing one through PridaniaFactory, titles it from its TaskPaneAttribute, adds
 * it to the add-in's CustomTaskPanes and remembers it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Contracts;
using Pridania.Miriro.Common.Extensions;

namespace Pridania.Miriro.Xls.Base.Panes
{
    /// <summary>
    /// Creates the add-in's task panes on first use and finds them by the type of their control.
    /// </summary>
    public class TaskPaneService : ITaskPaneService
    {
        private readonly List<TaskPaneUserControl> _panes = new List<TaskPaneUserControl>();

        public T Pane<T>(bool ensureExistence) where T : IPridaniaTaskPane
        {
            return (T)Pane(ensureExistence, typeof(T));
        }

        public ITaskPaneHolder Pane(bool active, Type paneType)
        {
            // Matching is by assignability, so asking for a base type returns the first pane
            // derived from it.
            var pane = _panes.FirstOrDefault(paneType.IsInstanceOfType);
            // When active is false, a missing pane yields null and nothing is created.
            if (pane == null && active)
            {
                pane = (TaskPaneUserControl)PridaniaFactory.CreateByType(paneType);
                // A class without the attribute gets a null title.
                var title = pane.GetType().Attribute<TaskPaneAttribute>(false)?.Title;
                pane.SetupPane(AddInHolder.GetAddIn().CustomTaskPanes.Add(pane, title));
                _panes.Add(pane);
            }
            return pane;
        }
    }
}
