/*
 * A label row that shows the license key and offers a copy command. A successful copy sets a
 * "copied" flag, and the flag clears itself about 3000 milliseconds later.
 */
using System.ComponentModel;

namespace Pridania.Miriro.Common.Model.Settings
{
    using Data;
    using License;
    using Patterns;
    using Utils;

    public class SettingsNodeLicenseKey : SettingsNodeLabel
    {
        private readonly CommandBase _commandCopy;
        private readonly NotifiableObject<bool> _isCopiedTextVisible;

        public SettingsNodeLicenseKey()
            : base("License Key", string.Empty, PridaniaFactory.GetInstance<LicenceIntegrity>().LicenseKey)
        {
            _isCopiedTextVisible = new NotifiableObject<bool>(false);
            // Watching its own flag lets any write of true, not only the copy command, start the
            // auto-hide timer.
            IsCopiedTextVisible.PropertyChanged += IsCopiedTextVisible_PropertyChanged;
            _commandCopy = new RelayCommand(CopyToClipboard);
        }

        public CommandBase CommandCopy => _commandCopy;

        public NotifiableObject<bool> IsCopiedTextVisible => _isCopiedTextVisible;

        /// <summary>
        /// Setting the flag back to false raises this event again, but only a true value schedules
        /// a reset. Both callbacks write false, and errors in the delayed call are ignored.
        /// </summary>
        private void IsCopiedTextVisible_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (IsCopiedTextVisible.Value)
            {
                Execute.CallAsyncWithDelay(
                    () => { IsCopiedTextVisible.Value = false; },
                    () => { IsCopiedTextVisible.Value = false; },
                    3000,
                    Execute.CatchMode.CatchDoNothing);
            }
        }

        /// <summary>
        /// The clipboard write goes through CallWithRetry in Throw mode. If it still throws, the
        /// flag is never set, so "copied" never shows for a failed copy.
        /// </summary>
        private void CopyToClipboard()
        {
            Execute.CallWithRetry(
                () => System.Windows.Forms.Clipboard.SetText(DisplayText.Value),
                3,
                10,
                Execute.CatchMode.Throw);
            
            IsCopiedTextVisible.Value = true;
        }
    }
}
