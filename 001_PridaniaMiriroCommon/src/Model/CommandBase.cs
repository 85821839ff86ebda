using System;
using System.Windows.Input;
using Pridania.Miriro.Common.Model.Data;

namespace Pridania.Miriro.Common.Model
{
    /// <summary>
    /// Base of the commands that the UI binds to: an annotation, an image and the command logic.
    /// </summary>
    public abstract class CommandBase : ModelBase, ICommand
    {
        private readonly NotifiableObject<string> _imageStr;

        protected CommandBase(Annotation annotation, string imageStr)
            : base(annotation)
        {
            _imageStr = new NotifiableObject<string>(imageStr);
        }

        public NotifiableObject<string> ImageStr => _imageStr;

        /// <summary>
        /// Whether the UI shows the command (e.g. while it matches a search); shown at first.
        /// </summary>
        public NotifiableObject<bool> IsVisible { get; } = new NotifiableObject<bool>(true);

        public event EventHandler CanExecuteChanged;

        bool ICommand.CanExecute(object parameter)
        {
            return CanExecuteCore(parameter);
        }

        void ICommand.Execute(object parameter)
        {
            if (CanExecuteCore(parameter))
                ExecuteCore(parameter);
        }

        /// <summary>
        /// Tells the UI to ask <see cref="ICommand.CanExecute"/> again.
        /// </summary>
        public void NotifyCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        protected virtual bool CanExecuteCore(object parameter)
        {
            return true;
        }

        protected abstract void ExecuteCore(object parameter);
    }
}
