// Stand-in for the XAML behaviors library (Microsoft.Xaml.Behaviors): the base of a behaviour; nothing here attaches one to a WPF element.
using System.Windows;

namespace Microsoft.Xaml.Behaviors
{
    public abstract class Behavior : DependencyObject
    {
        public DependencyObject AssociatedObject { get; }

        protected virtual void OnAttached()
        {
        }
    }
}
