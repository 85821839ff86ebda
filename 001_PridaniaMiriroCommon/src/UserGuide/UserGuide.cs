using Pridania.Miriro.Common.Extensions;

namespace Pridania.Miriro.Common.UserGuide
{
    /// <summary>
    /// Opens the add-in's user guide on the vendor's support site
    /// </summary>
    public static class UserGuide
    {
        /// <summary>
        /// Opens the user guide at the page in the user's browser
        /// </summary>
        /// <param name="page">Page of the guide, 1 for the quick start</param>
        public static void OpenUserGuide(int page = 1)
        {
            ProcessExtensions.TryStart($"{Properties.Settings.Default.HelpUri}#page={page}");
        }
    }
}
