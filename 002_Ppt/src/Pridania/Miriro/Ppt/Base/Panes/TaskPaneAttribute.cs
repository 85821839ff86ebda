/*
 * Gives a task pane class its title; TaskPaneService falls back to the class name.
 */
using System;

namespace Pridania.Miriro.Ppt.Base.Panes
{
    [AttributeUsage(AttributeTargets.Class)]
    public class TaskPaneAttribute : Attribute
    {
        public TaskPaneAttribute(string title)
        {
            Title = title;
        }

        public string Title { get; }
    }
}
