using System;
using System.Windows;
using System.Windows.Media;

namespace Pridania.Miriro.Common.UI
{
    /// <summary>
    /// Helpers to walk the WPF visual tree
    /// </summary>
    public static class WpfUtils
    {
        /// <summary>
        /// Returns the nearest ancestor of the given type, or null
        /// </summary>
        public static T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            var parent = child != null ? GetParent(child) : null;
            while (parent != null)
            {
                var result = parent as T;
                if (result != null)
                {
                    return result;
                }
                parent = GetParent(parent);
            }
            return null;
        }

        /// <summary>
        /// Returns the first descendant of the given type whose Tag equals the tag, or null
        /// </summary>
        public static T FindChildByTag<T>(DependencyObject parent, string tag) where T : FrameworkElement
        {
            if (parent == null || tag == null)
            {
                return null;
            }

            var count = VisualTreeHelper.GetChildrenCount(parent);
            for (var i = 0; i < count; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                var element = child as T;
                if (element != null && string.Equals(Convert.ToString(element.Tag), tag, StringComparison.Ordinal))
                {
                    return element;
                }

                var result = FindChildByTag<T>(child, tag);
                if (result != null)
                {
                    return result;
                }
            }
            return null;
        }

        /// <summary>
        /// True if the element under the position (relative to the element) is or lies inside an element of the given type
        /// </summary>
        public static bool IsMouseOver<T>(UIElement element, Point position) where T : DependencyObject
        {
            var hit = element?.InputHitTest(position) as DependencyObject;
            return hit is T || FindParent<T>(hit) != null;
        }

        private static DependencyObject GetParent(DependencyObject child)
        {
            if (child is Visual || child is System.Windows.Media.Media3D.Visual3D)
            {
                return VisualTreeHelper.GetParent(child) ?? LogicalTreeHelper.GetParent(child);
            }
            return LogicalTreeHelper.GetParent(child);
        }
    }
}
