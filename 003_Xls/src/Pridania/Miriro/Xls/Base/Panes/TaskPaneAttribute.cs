/*
 * Sits on a task pane control class and gives the title TaskPaneService uses when it adds the
 * pane.
 */
using System;

namespace Pridania.Miriro.Xls.Base.Panes
{
    [AttributeUsage(AttributeTargets.Class)]
    public class TaskPaneAttribute : Attribute
    {
        public readonly string Title;

        public TaskPaneAttribute(string title)
        {
            this.Title = title;
        }
    }
}
