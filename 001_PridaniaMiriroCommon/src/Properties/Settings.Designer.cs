namespace Pridania.Miriro.Common.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.5.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://vendor.example/en/contact/")]
        public string FeedbackUri
        {
            get {
                return ((string)(this["FeedbackUri"]));
            }
            set {
                this["FeedbackUri"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://vendor.example/en/support/")]
        public string HelpUri
        {
            get {
                return ((string)(this["HelpUri"]));
            }
            set {
                this["HelpUri"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://www.vendor.example")]
        public string CompanyUri
        {
            get {
                return ((string)(this["CompanyUri"]));
            }
            set {
                this["CompanyUri"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://my.vendor.example/license/api")]
        public string LicenceActivationUri {
            get {
                return ((string)(this["LicenceActivationUri"]));
            }
            set {
                this["LicenceActivationUri"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://vendor.example/en/download/")]
        public string DownloadUri {
            get {
                return ((string)(this["DownloadUri"]));
            }
            set {
                this["DownloadUri"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://buy.stripe.com/PAYMENT_LINK_ID")]
        public string StripePaymentLink {
            get {
                return ((string)(this["StripePaymentLink"]));
            }
            set {
                this["StripePaymentLink"] = value;
            }
        }
    }
}
