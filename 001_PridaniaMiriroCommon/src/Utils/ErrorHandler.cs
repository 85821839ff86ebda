using System;
using System.Collections.Generic;
using Pridania.Miriro.Common.Logging;

namespace Pridania.Miriro.Common.Utils
{
    /// <summary>
    /// Handles collected exceptions without bothering the user.
    /// </summary>
    public static class ErrorHandler
    {
        /// <summary>
        /// Writes one line into the log that names where the exceptions came from.
        /// </summary>
        public static void HandleExceptionsSilent(List<Exception> exceptions, string source, string method)
        {
            if (exceptions == null || exceptions.Count == 0)
                return;

            PridaniaFactory.TryGetInstance<ILogger>()?.LogInfo($"{exceptions.Count} error(s) in {source}.{method}: {exceptions[0].Message}");
        }

        /// <summary>
        /// Logs an exception the user is not told about, with what failed.
        /// </summary>
        public static void HandleExceptionSilent(Exception exception, string category, string message)
        {
            ILogger logger = PridaniaFactory.TryGetInstance<ILogger>();
            logger?.LogInfo($"{category}: {message}");
            logger?.LogWarning(exception);
        }
    }
}
