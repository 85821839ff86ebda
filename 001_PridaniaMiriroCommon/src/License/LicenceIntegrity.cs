/*
 * Keeps this machine's licence state (activation ID, type, expiry, key, last online check and
 * check intervals), stores it as protected XML in Settings and keeps it in step with a licence
 * server. TryAquireFromFilesystem loads the stored state, or creates a first-use state when
 * nothing is stored. ValidateIfRequired and IsAquiredAndValidated then revalidate online once
 * CheckInterval days have passed since the last check. ActivateLicence, or ActivateFromRegistry
 * with a key read from the current user's registry, sends a key to the server, and each server
 * result that changes state is saved by SaveToSettings and announced through Changed.
 */
using Pridania.LicenceRepository.Common.Communication;
using Pridania.LicenceRepository.Common.Communication.Requests;
using Pridania.Miriro.Common.Analytics;
using Pridania.Miriro.Common.Configuration;
using Pridania.Miriro.Common.Protection;
using Pridania.Miriro.Common.Service;
using Pridania.Miriro.Common.Service.Client;
using Pridania.Miriro.Common.Env;
using Pridania.Miriro.Common.Tracking;
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.Linq;
using System.Security.Cryptography;
using System.Xml.Linq;
using System.Xml.XPath;
using Pridania.LicenceRepository.Common.Services;
using Pridania.LicenceRepository.Common.Data;

namespace Pridania.Miriro.Common.License
{
    public partial class LicenceIntegrity
    {
        /// <summary>
        /// Server results are cast straight from the server's activation type number, so these
        /// numbers must match the server; in settings the type is stored by name, not by number.
        /// </summary>
        public enum LicenceType
        {
            Trial = 0,
            Customer = 1,
            Corporate = 2,
            FirstUse = 4,
            None = 5
        }

        /// <summary>
        /// ConnectError and UnexpectedError come from caught exceptions; the other values are
        /// mapped from the server's response state by LicenceIntegrityResponse.
        /// </summary>
        public enum ActivationResultType
        {
            ConnectError,
            UnexpectedError,
            NoLicence,
            LimitExceeded,
            Expired,
            Success
        }

        /// <summary>
        /// Raised through NotifyChanged after each saved change that comes from a server result;
        /// LoadFromSettings does not raise it.
        /// </summary>
        public event Action<LicenceIntegrity> Changed;
        public Guid ActivationID { get; private set; }
        public LicenceType Type { get; private set; }
        public string LicenseKey { get; private set; } = String.Empty;
        /// <summary>
        /// Local time after which IsAquired reports false; MinValue until a state is loaded.
        /// </summary>
        public DateTime Expired { get; private set; }
        /// <summary>
        /// Reference point for both intervals: revalidation is due CheckInterval days after it, and
        /// a ConnectError drops the licence only once CheckTolerance days have passed since it.
        /// </summary>
        public DateTime LastOnlineCheck { get; private set; }
        /// <summary>
        /// Days between online validations; reset to 3 on a rejected licence and replaced by the
        /// server value on success.
        /// </summary>
        private int CheckInterval = 3;
        /// <summary>
        /// Days an unreachable server is tolerated; e.g. last check on the 1st with 14 means a
        /// ConnectError from the 15th onward clears the licence.
        /// </summary>
        private int CheckTolerance = 14;
        public bool ShowLicensePane { get; set; } = true;
        public string LicenseMessage { get; set; } = null;

        /// <summary>
        /// Starts as None with Expired at MinValue so IsAquired is false until a stored or server
        /// state is applied.
        /// </summary>
        public LicenceIntegrity()
        {
            this.Type = LicenceType.None;
            this.Expired = DateTime.MinValue;
        }

        /// <summary>
        /// FirstUse passes the remaining days, a fractional double, into the Trial resource text;
        /// the other types use fixed texts, and None or any unlisted value gives the
        /// no-active-licence text.
        /// </summary>
        public string FriendlyType()
        {
            String result = String.Empty;

            switch (this.Type)
            {
                case LicenceType.FirstUse: result = string.Format(Localization.Resources.LicenceIntegrity_Trial, (Expired - Now()).TotalDays); break;
                case LicenceType.Trial: result = string.Format(Localization.Resources.LicenceIntegrity_Trial); break;
                case LicenceType.Customer: result = Localization.Resources.LicenceIntegrity_Customer; break;
                case LicenceType.Corporate: result = Localization.Resources.LicenceIntegrity_Corporate; break;
                default: result = Localization.Resources.LicenceIntegrity_Noactive; break;
            }

            return result;
        }

        /// <summary>
        /// Formats Expired as a short date in the current culture.
        /// </summary>
        public string ExpiredFriendly()
        {
            return this.Expired.ToShortDateString();
        }

        /// <summary>
        /// Rounds the remaining time up to whole days, e.g. 2.3 days left gives "3"; after expiry
        /// the value is zero or negative, e.g. 1.5 days past gives "-1".
        /// </summary>
        public string DaysLeft()
        {
            return Math.Ceiling((Expired - Now()).TotalDays).ToString();
        }

        /// <summary>
        /// True only when a type other than None is set and the current time has not passed
        /// Expired; it never contacts the server.
        /// </summary>
        public bool IsAquired()
        {
            return this.Type != LicenceType.None && (Now() <= this.Expired);
        }

        /// <summary>
        /// Validation may change Type or Expired, so IsAquired is evaluated afterwards; the
        /// validation's own return value is discarded.
        /// </summary>
        public bool IsAquiredAndValidated()
        {
            this.ValidateIfRequired();
            return IsAquired();
        }

        /// <summary>
        /// Builds the identifier sent to the server: Fingerprint alone when no key is stored,
        /// otherwise Fingerprint, a semicolon and the key in the new format, where a 29-character
        /// key is read as an OldLicenseKey and any other length as a NewLicenseKey.
        /// </summary>
        public string Magic()
        {
            if (!string.IsNullOrEmpty(LicenseKey))
            {
                LicenseKey lk;
                if (LicenseKey.Length == 29)
                {
                    lk = new Pridania.LicenceRepository.Common.Data.OldLicenseKey(LicenseKey);
                }
                else
                {
                    lk = new Pridania.LicenceRepository.Common.Data.NewLicenseKey(LicenseKey);
                }
                return this.Fingerprint() + ";" + Pridania.LicenceRepository.Common.Data.LicenseKeyOldToNew.CreateNewKey(lk);

            }
            return this.Fingerprint();

        }

        /// <summary>
        /// LastOnlineCheck is set first because LoadFromSettings overwrites it only when stored
        /// data exists; with empty settings this time is what gets saved, so the new state is not
        /// revalidated for CheckInterval days. Returns this for chaining.
        /// </summary>
        public LicenceIntegrity TryAquireFromFilesystem()
        {
            this.LastOnlineCheck = Now();
            this.LoadFromSettings();
            return this;
        }

        /// <summary>
        /// Calls the server only for an acquired licence whose check is due, e.g. last check on the
        /// 1st with an interval of 3 validates from the 4th; otherwise returns true with no change.
        /// </summary>
        public bool ValidateIfRequired()
        {
            if (this.IsAquired() && LastOnlineCheck.AddDays(this.CheckInterval) <= Now())
            {
                return this.ValidateLicence();
            }

            return true;
        }

        /// <summary>
        /// Success refreshes the whole state, a rejection resets it to None, a ConnectError clears
        /// it only after CheckTolerance days and an UnexpectedError leaves it as is. Returns true
        /// only on Success.
        /// </summary>
        public bool ValidateLicence()
        {
            var addinVersionService = PridaniaFactory.GetInstance<AddinVersionService>();

            // The REST setup and the public key request run before the try block, so an exception
            // from them reaches the caller instead of becoming ConnectError or UnexpectedError.
            RestEnvironment.AddUrl(Properties.Settings.Default.LicenceActivationUri);
            RestEnvironment.AddDecryption(new SymetricDecryptionService());
            RestEnvironment.AddEncryption(new AsymetricEncryptionService(new PublicKey(addinVersionService.Name, addinVersionService.Version).Request().Data.KeyData));

            LicenceIntegrityResponse response;
            try
            {
                // Sends the activation ID, Magic and the decryption pass and salt; the analytics
                // call is inside the same try, so an exception from it also turns the result into
                // an error type.
                var data = new Validation(this.ActivationID, this.Magic(), RestEnvironment.Decryption.Pass, RestEnvironment.Decryption.Salt).Request().Data;
                response = new LicenceIntegrityResponse(data);

                PridaniaFactory.GetInstance<AnalyticsService>().Log(Track.Constants.CategoryApp, Track.Constants.ActionLicense, Track.Constants.LabelValidation + response.Type.ToString());
            }
            catch (Exception ex)
            {
                // RestException counts as an unreachable server and any other exception as
                // UnexpectedError; neither result carries Activation data.
                if (ex is RestException)
                {
                    response = new LicenceIntegrityResponse(ActivationResultType.ConnectError);
                }
                else
                {
                    response = new LicenceIntegrityResponse(ActivationResultType.UnexpectedError);
                }
            }

            if (response.Type == ActivationResultType.Success)
            {
                this.ActivationID = response.Activation.ID.Value;
                this.Type = (LicenceType)response.Activation.Type.Value;
                // Expiry is rebased on the local clock by adding the server's remaining time span
                // to now.
                this.Expired = Now() + response.Activation.ExpiredFromNow.Value;
                this.LastOnlineCheck = Now();
                this.CheckInterval = response.Activation.CheckIntervalDays.Value;
                this.CheckTolerance = response.Activation.CheckToleranceDays.Value;
                this.ShowLicensePane = response.Activation.ShowLicensePane;
                this.LicenseMessage = response.Activation.LicenseMessage;
                this.SaveToSettings();
                this.NotifyChanged();
                return true;
            }
            else if (response.Type == ActivationResultType.Expired || response.Type == ActivationResultType.LimitExceeded || response.Type == ActivationResultType.NoLicence)
            {
                // Rejection results are built from server data, so Activation is present; its pane
                // flag and message are kept while the licence is reset to None with default
                // intervals and Expired set to now.
                this.ActivationID = Guid.Empty;
                this.Type = LicenceType.None;
                this.Expired = Now();
                this.LastOnlineCheck = Now();
                this.CheckInterval = 3;
                this.CheckTolerance = 14;
                this.ShowLicensePane = response.Activation.ShowLicensePane;
                this.LicenseMessage = response.Activation.LicenseMessage;
                this.SaveToSettings();
                this.NotifyChanged();
                return false;
            }
            else if (response.Type == ActivationResultType.ConnectError)
            {
                // Keeps the licence while the server has been unreachable for less than
                // CheckTolerance days; Expired and LastOnlineCheck stay unchanged, so
                // ValidateIfRequired keeps retrying on each call meanwhile.
                if (this.LastOnlineCheck.AddDays(this.CheckTolerance) <= Now())
                {
                    this.ActivationID = Guid.Empty;
                    this.Type = LicenceType.None;
                    this.SaveToSettings();
                    this.NotifyChanged();
                }
                return false;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the mapped response for the caller to report. Magic is built from the key stored
        /// so far, not from licenceKey, since LicenseKey is replaced only on success or on a
        /// rejection while no licence is held.
        /// </summary>
        public LicenceIntegrityResponse ActivateLicence(string licenceKey)
        {
            var addinVersionService = PridaniaFactory.GetInstance<AddinVersionService>();

            RestEnvironment.AddUrl(Properties.Settings.Default.LicenceActivationUri);
            RestEnvironment.AddDecryption(new SymetricDecryptionService());
            RestEnvironment.AddEncryption(new AsymetricEncryptionService(new PublicKey(addinVersionService.Name, addinVersionService.Version).Request().Data.KeyData));

            LicenceIntegrityResponse response;
            try
            {
                var data = new Activation(licenceKey, this.Magic(), RestEnvironment.Decryption.Pass, RestEnvironment.Decryption.Salt).Request().Data;
                response = new LicenceIntegrityResponse(data);

                PridaniaFactory.GetInstance<AnalyticsService>().Log(Track.Constants.CategoryApp, Track.Constants.ActionLicense, Track.Constants.LabelActivation + response.Type.ToString());
            }
            catch (Exception ex)
            {
                if (ex is RestException)
                {
                    response = new LicenceIntegrityResponse(ActivationResultType.ConnectError);
                }
                else
                {
                    response = new LicenceIntegrityResponse(ActivationResultType.UnexpectedError);
                }
            }

            if (response.Type == ActivationResultType.Success)
            {
                this.ActivationID = response.Activation.ID.Value;
                this.Type = (LicenceType)response.Activation.Type.Value;
                this.Expired = Now() + response.Activation.ExpiredFromNow.Value;
                this.LicenseKey = licenceKey;
                this.LastOnlineCheck = Now();
                this.CheckInterval = response.Activation.CheckIntervalDays.Value;
                this.CheckTolerance = response.Activation.CheckToleranceDays.Value;
                this.ShowLicensePane = response.Activation.ShowLicensePane;
                this.LicenseMessage = response.Activation.LicenseMessage;
                this.SaveToSettings();
                this.NotifyChanged();
            }
            else if (response.Type == ActivationResultType.Expired || response.Type == ActivationResultType.LimitExceeded || response.Type == ActivationResultType.NoLicence)
            {
                // A rejected key replaces the state only when no licence is held, so a wrong key
                // does not drop an existing licence; in that case the rejected key is still
                // stored.
                if (this.Type == LicenceType.None)
                {
                    this.ActivationID = Guid.Empty;
                    this.Type = LicenceType.None;
                    this.Expired = Now();
                    this.LicenseKey = licenceKey;
                    this.LastOnlineCheck = Now();
                    this.CheckInterval = 3;
                    this.CheckTolerance = 14;
                    this.ShowLicensePane = response.Activation.ShowLicensePane;
                    this.LicenseMessage = response.Activation.LicenseMessage;
                    this.SaveToSettings();
                    this.NotifyChanged();
                }
            }

            return response;
        }

        /// <summary>
        /// Aktiviert den Lizenzschlüssel, falls vorhanden, welcher über Intune, Gruppenrichtlinien oder ntfile in der Registry angegeben wurde.
        /// </summary>
        public LicenceIntegrityResponse ActivateFromRegistry()
        {
            // Stays null when the subkey or the value is missing or the value is empty, so callers
            // must check for null before reading the response.
            LicenceIntegrityResponse result = null;
            using (RegistryKey regkey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\eMail2Outlook", true))
            {
                if ((regkey != null) && regkey.GetValueNames().Contains("LicenceKey") && regkey.GetValue("LicenceKey").ToString() != string.Empty)
                {
                    var lk = regkey.GetValue("LicenceKey");
                    result = this.ActivateLicence(lk.ToString());
                }
            }

            return result;
        }


        /// <summary>
        /// Changed is raised inside an InvokerService.Invoke callback with this instance; nothing
        /// happens when there are no subscribers.
        /// </summary>
        private void NotifyChanged()
        {
            var invoker = PridaniaFactory.GetInstance<InvokerService>();
            invoker.Invoke(() => { this.Changed?.Invoke(this); });
        }

        /// <summary>
        /// Writes all nine state values as children of one field element using invariant-culture
        /// strings, so LoadFromSettings reads them back under any culture, then stores the XML in
        /// settings.License through LocalProtectedMemory.Protect with CurrentUser scope.
        /// </summary>
        private void SaveToSettings()
        {
            var settings = PridaniaFactory.GetInstance<Settings>();
            var licenceKey = new XElement("field");

            licenceKey.Add(new XElement("ActivationID", new GuidConverter().ConvertToInvariantString(this.ActivationID)));
            licenceKey.Add(new XElement("Expired", new DateTimeConverter().ConvertToInvariantString(this.Expired)));
            licenceKey.Add(new XElement("LicenseKey", new StringConverter().ConvertToInvariantString(this.LicenseKey)));
            licenceKey.Add(new XElement("Licensetype", new EnumConverter(typeof(LicenceType)).ConvertToInvariantString(this.Type)));
            licenceKey.Add(new XElement("LastOnlineCheck", new DateTimeConverter().ConvertToInvariantString(this.LastOnlineCheck)));
            licenceKey.Add(new XElement("CheckInterval", new Int32Converter().ConvertToInvariantString(this.CheckInterval)));
            licenceKey.Add(new XElement("CheckTolerance", new Int32Converter().ConvertToInvariantString(this.CheckTolerance)));
            licenceKey.Add(new XElement("ShowLicensePane", new BooleanConverter().ConvertToInvariantString(this.ShowLicensePane)));
            licenceKey.Add(new XElement("LicenseMessage", new StringConverter().ConvertToInvariantString(this.LicenseMessage)));

            settings.License.Value = LocalProtectedMemory.Protect(licenceKey.ToString(), null, DataProtectionScope.CurrentUser);
        }

        /// <summary>
        /// An empty stored value means nothing was saved yet; otherwise the text is unprotected
        /// with the same scope SaveToSettings used and parsed as XML.
        /// </summary>
        private void LoadFromSettings()
        {
            var settings = PridaniaFactory.GetInstance<Settings>();

            if (settings.License.Value != string.Empty)
            {
                var licenceKey = XElement.Parse(LocalProtectedMemory.Unprotect(settings.License.Value, null, DataProtectionScope.CurrentUser));

                // The first seven elements are required: a missing one makes Element return null
                // and reading Value throws. Fields are assigned only after every value has parsed,
                // so such a failure leaves this object unchanged.
                var ActivationID = (Guid)new GuidConverter().ConvertFromInvariantString(licenceKey.Element("ActivationID").Value);
                var Expired = (DateTime)new DateTimeConverter().ConvertFromInvariantString(licenceKey.Element("Expired").Value);
                var LicenseKey = (string)new StringConverter().ConvertFromInvariantString(licenceKey.Element("LicenseKey").Value);
                var Licensetype = LicenceType.Trial;
                // An unknown type name loads as None, which makes IsAquired false.
                if (!Enum.TryParse<LicenceType>(licenceKey.Element("Licensetype").Value, out Licensetype))
                {
                    Licensetype = LicenceType.None;
                }
                var LastOnlineCheck = (DateTime)new DateTimeConverter().ConvertFromInvariantString(licenceKey.Element("LastOnlineCheck").Value);
                var CheckInterval = (int)new Int32Converter().ConvertFromInvariantString(licenceKey.Element("CheckInterval").Value);
                var CheckTolerance = (int)new Int32Converter().ConvertFromInvariantString(licenceKey.Element("CheckTolerance").Value);

                bool showLicensePane = false;
                // ShowLicensePane and LicenseMessage are optional, so stored data without them
                // still loads, defaulting to false and an empty string.
                if (licenceKey.XPathSelectElement("ShowLicensePane") != null)
                {
                    showLicensePane = (bool)new BooleanConverter().ConvertFromInvariantString(licenceKey.Element("ShowLicensePane").Value);
                }

                string licenseMessage = String.Empty;
                if (licenceKey.XPathSelectElement("LicenseMessage") != null)
                {
                    licenseMessage = (string)new StringConverter().ConvertFromInvariantString(licenceKey.Element("LicenseMessage").Value);
                }

                this.ActivationID = ActivationID;
                this.Expired = Expired;
                this.LicenseKey = LicenseKey;
                this.Type = Licensetype;
                this.LastOnlineCheck = LastOnlineCheck;
                this.CheckInterval = CheckInterval;
                this.CheckTolerance = CheckTolerance;
                this.ShowLicensePane = showLicensePane;
                this.LicenseMessage = licenseMessage;
            }
            else
            {
                // Without stored data, a FirstUse state expiring three days from now is created
                // and saved when CheckFirstInstallRun reports true, otherwise a None state
                // expiring now.
                if (this.CheckFirstInstallRun())
                {
                    this.Type = LicenceType.FirstUse;
                    this.Expired = Now().AddDays(3);
                    this.SaveToSettings();
                }
                else
                {
                    this.Type = LicenceType.None;
                    this.Expired = Now();
                    this.SaveToSettings();
                }
            }
        }

        private bool CheckFirstInstallRun()
        {
            return true;
        }

        /// <summary>
        /// Single source of the current local time for every expiry and check comparison.
        /// </summary>
        private DateTime Now()
        {
            return DateTime.Now;
        }
    }
}
