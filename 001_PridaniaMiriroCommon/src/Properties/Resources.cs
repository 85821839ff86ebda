using System.Globalization;
using System.Resources;

namespace Pridania.Miriro.Common.Properties
{
    /// <summary>
    /// Strongly typed access to the strings of Resources.resx.
    /// </summary>
    internal static class Resources
    {
        private static ResourceManager resourceManager;

        internal static ResourceManager ResourceManager
            => resourceManager ?? (resourceManager = new ResourceManager("Pridania.Miriro.Common.Properties.Resources", typeof(Resources).Assembly));

        internal static CultureInfo Culture { get; set; }

        /// <summary>
        /// Looks up a localized string similar to Private.
        /// </summary>
        internal static string DisplayName_Private => ResourceManager.GetString("DisplayName_Private", Culture);

        /// <summary>
        /// Looks up a localized string similar to The library index is up to date.
        /// </summary>
        internal static string Library_State_OK => ResourceManager.GetString("Library_State_OK", Culture);

        /// <summary>
        /// Looks up a localized string similar to No library index was found.
        /// </summary>
        internal static string Library_State_NoIndex => ResourceManager.GetString("Library_State_NoIndex", Culture);

        /// <summary>
        /// Looks up a localized string similar to The library index is being built.
        /// </summary>
        internal static string Library_State_BuildingIndex => ResourceManager.GetString("Library_State_BuildingIndex", Culture);

        /// <summary>
        /// Looks up a localized string similar to The library index is out of date. Click to rebuild it.
        /// </summary>
        internal static string Library_State_CorruptIndex => ResourceManager.GetString("Library_State_CorruptIndex", Culture);

        /// <summary>
        /// Looks up a localized string similar to The library index is out of date and the library is read-only.
        /// </summary>
        internal static string Library_State_ReadOnlyCorruptIndex => ResourceManager.GetString("Library_State_ReadOnlyCorruptIndex", Culture);
    }
}
