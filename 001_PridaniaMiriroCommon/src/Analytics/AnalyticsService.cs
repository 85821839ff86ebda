using Pridania.Miriro.Common.Logging;

namespace Pridania.Miriro.Common.Analytics
{
    /// <summary>
    /// Records the use of the add-in's features (category, action and an optional label) in the add-in's local log.
    /// Nothing is sent over the network.
    /// </summary>
    public class AnalyticsService
    {
        public AnalyticsService()
        {
        }

        /// <summary>
        /// Writes one usage event into the <see cref="ILogger"/> of the <see cref="PridaniaFactory"/>
        /// </summary>
        /// <param name="category">Area of the add-in, e.g. the ribbon or a component</param>
        /// <param name="action">What was used, e.g. a control id</param>
        /// <param name="label">Further detail, e.g. the callback that handled the action</param>
        public void Log(string category, string action, string label = null)
        {
            var text = string.IsNullOrEmpty(label)
                ? $"[Analytics] {category}: {action}"
                : $"[Analytics] {category}: {action} ({label})";

            PridaniaFactory.TryGetInstance<ILogger>()?.LogInfo(text);
        }
    }
}
