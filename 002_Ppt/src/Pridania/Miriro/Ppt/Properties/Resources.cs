/*
 * Gives lazy access to the assembly's embedded strings through one shared ResourceManager, with a
 * culture property that can be set.
 */
using System.Globalization;
using System.Resources;

namespace Pridania.Miriro.Ppt.Properties
{
    /// <summary>
    /// Strongly typed access to the strings of Resources.resx.
    /// </summary>
    internal static class Resources
    {
        private static ResourceManager resourceManager;

        /// <summary>
        /// The manager is built on the first read and reused for every later lookup.
        /// </summary>
        internal static ResourceManager ResourceManager
            => resourceManager ?? (resourceManager = new ResourceManager("Pridania.Miriro.Ppt.Properties.Resources", typeof(Resources).Assembly));

        internal static CultureInfo Culture { get; set; }
    }
}
