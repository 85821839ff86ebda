using System.Globalization;
using System.Resources;

namespace Pridania.Miriro.Common.Extensions
{
    /// <summary>
    /// Strongly typed access to the strings of ErrorMessages.resx, grouped by the class that raises them.
    /// </summary>
    public static class ErrorMessages
    {
        private static ResourceManager resourceManager;

        public static ResourceManager ResourceManager
            => resourceManager ?? (resourceManager = new ResourceManager("Pridania.Miriro.Common.Extensions.ErrorMessages", typeof(ErrorMessages).Assembly));

        public static CultureInfo Culture { get; set; }

        public static class Extensions
        {
            /// <summary>
            /// Looks up a localized string similar to The value cannot be converted to the target type, because the type does not implement IConvertible..
            /// </summary>
            public static string NonConvertibleType => ResourceManager.GetString("Extensions_NonConvertibleType", Culture);
        }

        public static class ResourceExtensions
        {
            /// <summary>
            /// Looks up a localized string similar to The embedded resource was not found in the assembly..
            /// </summary>
            public static string FileNotFound => ResourceManager.GetString("ResourceExtensions_FileNotFound", Culture);
        }
    }
}
