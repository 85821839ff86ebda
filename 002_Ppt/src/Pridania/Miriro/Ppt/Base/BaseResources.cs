using System.Globalization;
using System.Resources;

namespace Pridania.Miriro.Ppt.Base
{
    /// <summary>
    /// Strongly typed access to the strings of BaseResources.resx.
    /// </summary>
    internal static class BaseResources
    {
        private static ResourceManager resourceManager;

        internal static ResourceManager ResourceManager
            => resourceManager ?? (resourceManager = new ResourceManager("Pridania.Miriro.Ppt.Base.BaseResources", typeof(BaseResources).Assembly));

        internal static CultureInfo Culture { get; set; }

        /// <summary>
        /// Looks up a localized string similar to {0} cm.
        /// </summary>
        internal static string TableDesignerLineThicknessStaticSuffix => ResourceManager.GetString("TableDesignerLineThicknessStaticSuffix", Culture);
    }
}
