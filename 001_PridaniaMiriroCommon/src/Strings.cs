using System.Globalization;
using System.Resources;

namespace Pridania.Miriro.Common
{
    /// <summary>
    /// Strongly typed access to the strings of Strings.resx.
    /// </summary>
    public static class Strings
    {
        private static ResourceManager resourceManager;

        public static ResourceManager ResourceManager
            => resourceManager ?? (resourceManager = new ResourceManager("Pridania.Miriro.Common.Strings", typeof(Strings).Assembly));

        public static CultureInfo Culture { get; set; }

        /// <summary>
        /// Looks up a localized string similar to  (Administrator).
        /// </summary>
        public static string ExcelDialogAdministratorCaptionAppendix => ResourceManager.GetString("ExcelDialogAdministratorCaptionAppendix", Culture);

        /// <summary>
        /// Looks up a localized string similar to Filtered range (AutoFilter).
        /// </summary>
        public static string ExcelTableSelectAutoFilter => ResourceManager.GetString("ExcelTableSelectAutoFilter", Culture);

        /// <summary>
        /// Looks up a localized string similar to No table.
        /// </summary>
        public static string ExcelTableSelectNone => ResourceManager.GetString("ExcelTableSelectNone", Culture);

        /// <summary>
        /// Looks up a localized string similar to The slide was not found in the presentation..
        /// </summary>
        public static string FirstOrDefault_SlideNotFound_Instructions => ResourceManager.GetString("FirstOrDefault_SlideNotFound_Instructions", Culture);

        /// <summary>
        /// Looks up a localized string similar to The action could not be completed. Please try again..
        /// </summary>
        public static string FormExpectedErrorGenericMessage => ResourceManager.GetString("FormExpectedErrorGenericMessage", Culture);

        /// <summary>
        /// Looks up a localized string similar to An unexpected error occurred..
        /// </summary>
        public static string UnexpectedErrorMesage => ResourceManager.GetString("UnexpectedErrorMesage", Culture);
    }
}
