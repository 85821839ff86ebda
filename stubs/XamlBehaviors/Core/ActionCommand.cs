// Stand-in for the XAML behaviors library (Microsoft.Xaml.Behaviors.Core): a command that runs a delegate.
using System;
using System.Windows.Input;

namespace Microsoft.Xaml.Behaviors.Core
{
    public sealed class ActionCommand : ICommand
    {
        private readonly Action<object> _action;

        public ActionCommand(Action action)
        {
            _action = _ => action();
        }

        public ActionCommand(Action<object> objectAction)
        {
            _action = objectAction;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            _action(parameter);
        }
    }
}
