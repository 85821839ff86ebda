// Stand-in for the XAML behaviors library (Microsoft.Xaml.Behaviors): attaches a behaviour object to a WPF element.
using System.Windows;

namespace Microsoft.Xaml.Behaviors
{
    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        protected new T AssociatedObject => (T)base.AssociatedObject;
    }
}
