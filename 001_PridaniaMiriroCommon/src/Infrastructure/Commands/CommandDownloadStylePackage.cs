/*
 * Downloads and places the style package for the current license key, and enables itself only when
 * a background check finds a package for that key. CanExecuteCore starts a new check only when
 * more than an hour has passed since the last one began. It caches the result in _canExecute and
 * pushes it to the UI through NotifyCanExecuteChanged.
 */
using System;
using Pridania.Miriro.Common.StylePackage;
using Pridania.Miriro.Common.License;
using Pridania.Miriro.Common.Model;
using Pridania.Miriro.Common.Model.Data;
using Pridania.Miriro.Common.Security;
using Pridania.Miriro.Common.Utils;

namespace Pridania.Miriro.Common.Infrastructure.Commands
{
    public class CommandDownloadStylePackage : CommandBase
    {
        /// <summary>
        /// Starts as DateTime.MinValue, so the first CanExecuteCore call always starts a check. It
        /// is set when a check begins, not when it ends.
        /// </summary>
        private DateTime LastChecked;
        private bool _canExecute;

        public CommandDownloadStylePackage() 
            : base(
                  new Annotation("stylepackage.download.title", "stylepackage.download.title", "stylepackage.download.title"),
                  string.Empty)
        {
        }

        protected override void ExecuteCore(object value)
        {
            var stylePackage = new StylePackage.StylePackage();
            stylePackage.GetAndPlaceStylePackage(PridaniaFactory.GetInstance<LicenceIntegrity>().LicenseKey.GetHashString(), true);
        }

        protected override bool CanExecuteCore(object value)
        {
            // Example: calls up to 11:00 reuse a check started at 10:00, and a call at 11:01
            // starts a new one. Until a check finishes, the cached value is returned, which is
            // false before the first check completes.
            if ((DateTime.UtcNow - LastChecked).TotalHours > 1)
            {
                _LoadAndSetCanExecute();
            }

            return _canExecute;
        }

        private void _LoadAndSetCanExecute()
        {
            // Returns without waiting, so CanExecuteCore reports the old cached value and the new
            // one reaches the UI only through NotifyCanExecuteChanged in _CheckForAccess.
            Execute.CallAsync(_CheckForAccess,
                () => { _canExecute = false; },
                Execute.CatchMode.CatchAndLogError);
        }

        private void _CheckForAccess()
        {
            // Once this line has run, later CanExecuteCore calls within the hour do not start
            // another check, even while this lookup is still running.
            LastChecked = DateTime.UtcNow;
            var stylePackage = new StylePackage.StylePackage();
            _canExecute = stylePackage.CheckForStylePackage(PridaniaFactory.GetInstance<LicenceIntegrity>().LicenseKey.GetHashString(), false);
            NotifyCanExecuteChanged();
        }
    }
}
