/*
 * Gives a command a checked state that is stored by the subclass through GetIsChecked and
 * SetIsChecked. Executing the command flips that state.
 */
using Pridania.Miriro.Common.Model.Data;

namespace Pridania.Miriro.Common.Model
{
    /// <summary>
    /// A command that is switched on or off; executing it toggles <see cref="IsChecked"/>.
    /// </summary>
    public abstract class CommandOnOff : CommandBase
    {
        protected CommandOnOff(Annotation annotation, string imageStr)
            : base(annotation, imageStr)
        {
        }

        public bool IsChecked
        {
            get { return GetIsChecked(); }
            // PropertyChanged is raised on every set, even when the value does not change.
            set
            {
                SetIsChecked(value);
                NotifyIsCheckedChanged();
            }
        }

        protected void NotifyIsCheckedChanged()
        {
            OnPropertyChanged(nameof(IsChecked));
        }

        protected override void ExecuteCore(object parameter)
        {
            // Reads the current state from the subclass and writes back its opposite, which also
            // notifies the UI.
            IsChecked = !IsChecked;
        }

        protected abstract bool GetIsChecked();

        protected abstract void SetIsChecked(bool value);
    }
}
