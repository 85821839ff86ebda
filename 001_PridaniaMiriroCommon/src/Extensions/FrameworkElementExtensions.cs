/*
 * Searches up the Parent chain of a WPF element for the nearest ancestor that is of the requested
 * type.
 */
using System.Windows;
using Pridania.Miriro.Common.Utils;

namespace Pridania.Miriro.Common.Extensions
{
    public static class FrameworkElementExtensions
    {
        public static T ThisOrParentOfType<T>(this FrameworkElement obj) where T : class
        {
            // The search starts at the parent, so obj itself is never returned; the result is null
            // when no ancestor matches.
            var parent = obj.Parent as FrameworkElement;
            while (parent != null && !(parent is T))
            {
                Execute.Call(() => parent = parent.Parent as FrameworkElement, err => parent = null, Execute.CatchMode.CatchDoNothing);
            }
            return parent as T;
        }
    }
}
