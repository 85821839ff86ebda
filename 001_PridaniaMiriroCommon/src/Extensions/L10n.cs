using System.Globalization;
using System.Resources;

namespace Pridania.Miriro.Common.Extensions
{
    /// <summary>
    /// Strongly typed access to the strings of L10n.resx.
    /// </summary>
    public static class L10n
    {
        private static ResourceManager resourceManager;

        public static ResourceManager ResourceManager
            => resourceManager ?? (resourceManager = new ResourceManager("Pridania.Miriro.Common.Extensions.L10n", typeof(L10n).Assembly));

        public static CultureInfo Culture { get; set; }

        /// <summary>
        /// Looks up a localized string similar to B.
        /// </summary>
        public static string ByteSuffix => ResourceManager.GetString("ByteSuffix", Culture);

        /// <summary>
        /// Looks up a localized string similar to KB.
        /// </summary>
        public static string KiloByteSuffix => ResourceManager.GetString("KiloByteSuffix", Culture);

        /// <summary>
        /// Looks up a localized string similar to MB.
        /// </summary>
        public static string MegaByteSuffix => ResourceManager.GetString("MegaByteSuffix", Culture);

        /// <summary>
        /// Looks up a localized string similar to GB.
        /// </summary>
        public static string GigaByteSuffix => ResourceManager.GetString("GigaByteSuffix", Culture);

        /// <summary>
        /// Looks up a localized string similar to TB.
        /// </summary>
        public static string TetraByteSuffix => ResourceManager.GetString("TetraByteSuffix", Culture);

        /// <summary>
        /// Looks up a localized string similar to {0:0.##} {1}.
        /// </summary>
        public static string FileSizeDescriptionProvider => ResourceManager.GetString("FileSizeDescriptionProvider", Culture);
    }
}
