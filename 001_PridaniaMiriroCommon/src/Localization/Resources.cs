using System.Globalization;
using System.Resources;

namespace Pridania.Miriro.Common.Localization
{
    /// <summary>
    /// Strongly typed access to the strings of Resources.resx.
    /// </summary>
    public static class Resources
    {
        private static ResourceManager resourceManager;

        public static ResourceManager ResourceManager
            => resourceManager ?? (resourceManager = new ResourceManager("Pridania.Miriro.Common.Localization.Resources", typeof(Resources).Assembly));

        public static CultureInfo Culture { get; set; }

        /// <summary>
        /// Looks up a localized string similar to Corporate licence.
        /// </summary>
        public static string LicenceIntegrity_Corporate => ResourceManager.GetString("LicenceIntegrity_Corporate", Culture);

        /// <summary>
        /// Looks up a localized string similar to Customer licence.
        /// </summary>
        public static string LicenceIntegrity_Customer => ResourceManager.GetString("LicenceIntegrity_Customer", Culture);

        /// <summary>
        /// Looks up a localized string similar to No active licence.
        /// </summary>
        public static string LicenceIntegrity_Noactive => ResourceManager.GetString("LicenceIntegrity_Noactive", Culture);

        /// <summary>
        /// Looks up a localized string similar to Trial licence.
        /// </summary>
        public static string LicenceIntegrity_Trial => ResourceManager.GetString("LicenceIntegrity_Trial", Culture);
    }
}
