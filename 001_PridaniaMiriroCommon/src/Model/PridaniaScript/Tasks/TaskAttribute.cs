using System;
using System.Linq;

namespace Pridania.Miriro.Common.Model.PridaniaScript.Tasks
{
    /// <summary>
    /// Names the task type a script row gives.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class TaskAttribute : Attribute
    {
        public TaskAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }

        /// <summary>
        /// The task class of that name, or null.
        /// </summary>
        public static Type TaskByName(string name)
        {
            return typeof(TaskAttribute).Assembly.GetTypes().FirstOrDefault(t => ((TaskAttribute)GetCustomAttribute(t, typeof(TaskAttribute)))?.Name == name);
        }
    }
}
