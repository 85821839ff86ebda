/*
 * Shows the licence state held by the LicenceIntegrity instance from PridaniaFactory, lets the
 * user activate a typed key and opens a payment page. SetupPane subscribes to the licence's
 * Changed event and renders once. Each later change re-renders through the Dispatcher, and CleanUp
 * removes the handler, so the two calls belong in pairs. UpdateState alone decides which of the
 * grids is shown. ButtonActivateKey_Click runs activation under a modal wait form, then shows an
 * error key or hides the key input.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Pridania.Miriro.Common.Analytics;
using Pridania.Miriro.Common.License;



namespace Pridania.Miriro.Common.Forms.Controls
{
    /// <summary>
    /// License Control component which can be put into a form
    /// </summary>
    public partial class LicenseControl : UserControl
    {
        /// <summary>
        /// Holds the text between the first two double quotes of the last non-empty licence
        /// message; PaymentLink_Click sends it as the prefilled_email value, and an empty string
        /// adds no query. UpdateState only overwrites it and never clears it, so a value can
        /// outlive the message it came from.
        /// </summary>
        private string _paymentUrlExtension = string.Empty;

        /// <summary>
        /// Create a license control
        /// </summary>
        public LicenseControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sets up the control with neccssary subscriptions and updates it state based on licence integrity
        /// </summary>
        public void SetupPane()
        {
            // Subscribing before the first render means any change raised after this point is also
            // drawn.
            PridaniaFactory.GetInstance<LicenceIntegrity>().Changed += LicenseChanged;

            UpdateState();
        }

        /// <summary>
        /// Called when control is removed to clean up
        /// </summary>
        public void CleanUp()
        {
            PridaniaFactory.GetInstance<LicenceIntegrity>().Changed -= LicenseChanged;
        }

        private void UpdateState()
        {
            LabelLicenseErrorMessage.Visibility = Visibility.Collapsed;
            // Activation is possible only when the key box holds something other than whitespace.
            ButtonActivateKey.IsEnabled = !string.IsNullOrWhiteSpace(TextBoxLicenseKey.Text);

            LicenceIntegrity licence = PridaniaFactory.GetInstance<LicenceIntegrity>();
            // An acquired licence needs no typed key, so any leftover input is cleared before the
            // grids are chosen.
            if (licence.IsAquired())
            {
                TextBoxLicenseKey.Text = string.Empty;
            }
            // Trial and FirstUse are split by whether the licence is acquired, Customer and
            // Corporate by their expiry date; any other type shows the no-licence grid.
            switch (licence.Type)
            {
                case LicenceIntegrity.LicenceType.Trial:
                case LicenceIntegrity.LicenceType.FirstUse:
                    if (licence.IsAquired())
                    {
                        GridNoLicense.Visibility = Visibility.Hidden;
                        GridTrialLicense.Visibility = Visibility.Visible;
                        GridLicenseInserter.Visibility = Visibility.Hidden;
                        GridPaymentLink.Visibility = Visibility.Visible;

                        if (licence.LicenseMessage != null && licence.LicenseMessage != string.Empty)
                        {
                            TextBlockUpgradeMessage.Text = licence.LicenseMessage;

                            // The message must contain at least one double quote, otherwise
                            // indexing [1] throws; for a message like Upgrade "name" the result is
                            // name.
                            _paymentUrlExtension = licence.LicenseMessage.Split('"')[1];
                        }
                        else
                        {
                            TextBlockUpgradeMessage.Visibility = Visibility.Hidden;
                        }

                        GridUpgrade.Visibility = Visibility.Hidden;

                        LabelLicenceType.Content = string.Format("ID_LICENSE_TYPE", licence.FriendlyType());
                        LabelDaysLeft.Content = string.Format("ID_LICENSE_DAYS_LEFT", licence.DaysLeft());
                        LabelExpiredAt.Content = string.Format("ID_LICENSE_EXPIRED_AT", licence.ExpiredFriendly());
                    }
                    else
                    {
                        GridNoLicense.Visibility = Visibility.Hidden;
                        GridTrialLicense.Visibility = Visibility.Hidden;
                        GridLicenseInserter.Visibility = Visibility.Visible;
                        GridUpgrade.Visibility = Visibility.Hidden;
                        LabelInserterLicenceType.Content = string.Format("ID_LICENSE_TYPE", licence.FriendlyType());
                    }
                    break;
                case LicenceIntegrity.LicenceType.Customer:
                case LicenceIntegrity.LicenceType.Corporate:
                    // A paid licence whose expiry time has already passed is treated as lapsed:
                    // the key inserter and the payment link are shown.
                    if (licence.Expired < DateTime.Now)
                    {
                        GridNoLicense.Visibility = Visibility.Hidden;
                        GridTrialLicense.Visibility = Visibility.Hidden;
                        GridLicenseInserter.Visibility = Visibility.Visible;
                        GridUpgrade.Visibility = Visibility.Hidden;
                        GridPaymentLink.Visibility = Visibility.Visible;
                        if (licence.LicenseMessage != null && licence.LicenseMessage != string.Empty)
                        {
                            TextBlockUpgradeMessage.Text = licence.LicenseMessage;
                            _paymentUrlExtension = licence.LicenseMessage.Split('"')[1];
                        }
                        else
                        {
                            TextBlockUpgradeMessage.Visibility = Visibility.Hidden;
                        }
                        LabelInserterLicenceType.Content = string.Format("ID_LICENSE_TYPE", licence.FriendlyType());
                    }
                    else if (licence.Expired <= DateTime.Today.AddDays(3))
                    {
                        GridNoLicense.Visibility = Visibility.Hidden;
                        GridTrialLicense.Visibility = Visibility.Visible;
                        GridLicenseInserter.Visibility = Visibility.Hidden;
                        GridUpgrade.Visibility = Visibility.Hidden;
                        GridPaymentLink.Visibility = Visibility.Visible;
                        if (licence.LicenseMessage != null && licence.LicenseMessage != string.Empty)
                        {
                            TextBlockUpgradeMessage.Text = licence.LicenseMessage;
                            _paymentUrlExtension = licence.LicenseMessage.Split('"')[1];
                        }
                        else
                        {
                            TextBlockUpgradeMessage.Visibility = Visibility.Hidden;
                        }
                        LabelLicenceType.Content = string.Format("ID_LICENSE_TYPE", licence.FriendlyType());
                        LabelDaysLeft.Content = string.Format("ID_LICENSE_DAYS_LEFT", licence.DaysLeft());
                        LabelExpiredAt.Content = string.Format("ID_LICENSE_EXPIRED_AT", licence.ExpiredFriendly());
                    }
                    else
                    {
                        // More than three days left: only the upgrade grid is visible and the
                        // payment link is hidden.
                        GridNoLicense.Visibility = Visibility.Hidden;
                        GridTrialLicense.Visibility = Visibility.Hidden;
                        GridLicenseInserter.Visibility = Visibility.Hidden;
                        GridUpgrade.Visibility = Visibility.Visible;
                        GridPaymentLink.Visibility = Visibility.Hidden;
                        LabelUpgradeLicenceType.Content = string.Format("ID_LICENSE_TYPE", licence.FriendlyType());
                        LabelUpgradeExpiredAt.Content = string.Format("ID_LICENSE_EXPIRED_AT", licence.ExpiredFriendly());
                    }
                    break;
                default:
                    // Types not listed above are shown as having no licence at all.
                    GridNoLicense.Visibility = Visibility.Visible;
                    GridTrialLicense.Visibility = Visibility.Hidden;
                    GridLicenseInserter.Visibility = Visibility.Hidden;
                    GridUpgrade.Visibility = Visibility.Hidden;
                    GridPaymentLink.Visibility = Visibility.Hidden;
                    break;
            }
        }

        // Event called when licence status changes
        private void LicenseChanged(LicenceIntegrity sender)
        {
            // Dispatcher.Invoke runs UpdateState on the control's own thread and blocks the caller
            // until it finishes, so the handler works whichever thread raises Changed.
            Dispatcher.Invoke(UpdateState);
        }

        // Event called when payment link should be clicked
        private void PaymentLink_Click(object sender, RoutedEventArgs e)
        {
            // For a stored value x the opened address is the configured payment link followed by
            // ?prefilled_email=x; the value is appended as it stands.
            string ext = _paymentUrlExtension == string.Empty ? string.Empty : "?prefilled_email=" + _paymentUrlExtension;
            // Process.Start with an address hands it to the system's default handler for that
            // address.
            System.Diagnostics.Process.Start(Properties.Settings.Default.StripePaymentLink + ext);
        }

        // Event called when Insert Licence Key should be called
        private void ButtonActivateKey_Click(object sender, RoutedEventArgs e)
        {
            // The event is logged on every call, including presses with an empty key and calls
            // from the Return key.
            PridaniaFactory.GetInstance<AnalyticsService>().Log("LicenseManagement", "LicenseManagement");

            if (!string.IsNullOrWhiteSpace(TextBoxLicenseKey.Text))
            {
                string licenseKey = TextBoxLicenseKey.Text.Trim();
                // Starts null and is filled inside the delegate; the switch below reads it after
                // ShowFormModal returns, so it depends on the delegate having run and assigned it
                // by then.
                LicenceIntegrityResponse lastActivateResponse = null;
                PridaniaWaitForm.ShowFormModal(() => {
                    var l = PridaniaFactory.GetInstance<LicenceIntegrity>();
                    lastActivateResponse = l.ActivateLicence(licenseKey);
                });

                // Each known failure type shows its message key. Any other result counts as
                // success: the error label is cleared and both key-entry grids are hidden.
                switch (lastActivateResponse.Type)
                {
                    case LicenceIntegrity.ActivationResultType.ConnectError:
                        LabelLicenseErrorMessage.Content = "ID_LICENSE_ERROR_VALIDATION_ERROR";
                        LabelLicenseErrorMessage.Visibility = Visibility.Visible;
                        break;
                    case LicenceIntegrity.ActivationResultType.Expired:
                        LabelLicenseErrorMessage.Content = "ID_LICENSE_ERROR_INVALID_EXPIRED";
                        LabelLicenseErrorMessage.Visibility = Visibility.Visible;
                        break;
                    case LicenceIntegrity.ActivationResultType.NoLicence:
                        LabelLicenseErrorMessage.Content = "ID_LICENSE_ERROR_INVALID_KEY";
                        LabelLicenseErrorMessage.Visibility = Visibility.Visible;
                        break;
                    case LicenceIntegrity.ActivationResultType.LimitExceeded:
                        LabelLicenseErrorMessage.Content = "ID_LICENSE_ERROR_LIMIT_EXCEEDED";
                        LabelLicenseErrorMessage.Visibility = Visibility.Visible;
                        break;
                    case LicenceIntegrity.ActivationResultType.UnexpectedError:
                        LabelLicenseErrorMessage.Content = "ID_LICENSE_ERROR_OTHER";
                        LabelLicenseErrorMessage.Visibility = Visibility.Visible;
                        break;
                    default:
                        LabelLicenseErrorMessage.Content = string.Empty;
                        LabelLicenseErrorMessage.Visibility = Visibility.Hidden;

                        GridLicenseKeyContainer.Visibility = Visibility.Hidden;
                        GridLicenseKeyInput.Visibility = Visibility.Hidden;
                        break;
                }
            }
        }

        // Event called when user presses key up in text box for license key 
        private void TextBoxLicenseKey_KeyUp(object sender, KeyEventArgs e)
        {
            // Login if enter key PRESSED
            if (e.Key == Key.Return && !string.IsNullOrWhiteSpace(TextBoxLicenseKey.Text))
            {
                // The click handler ignores its sender and arguments, so passing null for both is
                // enough to reuse it.
                ButtonActivateKey_Click(null, null);
            }
        }

        // Event called when text changes inside text box for license key 
        private void TextBoxLicenseKey_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // Login button is disabled when no login key is inserted in textfield
            if (ButtonActivateKey != null)
            {
                // The null guard matters while InitializeComponent is still connecting fields,
                // when TextChanged can fire before ButtonActivateKey is assigned.
                ButtonActivateKey.IsEnabled = !string.IsNullOrWhiteSpace(TextBoxLicenseKey.Text);
            }
        }

        // Event called when mouse wheel is used over the scroll viewer
        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer scrollViewer = (ScrollViewer)sender;
            // Delta is positive when the wheel turns away from the user, so subtracting it scrolls
            // up; one standard notch of 120 moves the view by 120 device-independent units.
            scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - e.Delta);
            // Marking the preview event handled stops the wheel event from reaching inner
            // controls, so only this viewer scrolls.
            e.Handled = true;
        }
    }
}
