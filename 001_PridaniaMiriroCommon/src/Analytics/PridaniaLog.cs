/*
 * Formats each trace line as "[module] caller: message", hands it to the registered ILogger if
 * there is one, and appends it to every local list opened with OpenLocal and not yet closed with
 * CloseLocal; one lock guards the set of open lists and the appending.
 */
using System.Collections.Generic;
using Pridania.Miriro.Common.Logging;

namespace Pridania.Miriro.Common.Analytics
{
    /// <summary>
    /// Writes the trace lines into the add-in's <see cref="ILogger"/> and into the local logs that are open.
    /// </summary>
    public class PridaniaLog : IPridaniaLog
    {
        private readonly object _lock = new object();
        private readonly List<List<string>> _locals = new List<List<string>>();

        public PridaniaLog()
        {
        }

        public void Log(string message, string module, string caller)
        {
            // E.g. message "done", module "UI" and caller "Load" give "[UI] Load: done".
            var line = $"[{module}] {caller}: {message}";

            PridaniaFactory.TryGetInstance<ILogger>()?.LogInfo(line);

            lock (_lock)
            {
                foreach (var local in _locals)
                {
                    local.Add(line);
                }
            }
        }

        public List<string> OpenLocal()
        {
            var local = new List<string>();
            lock (_lock)
            {
                _locals.Add(local);
            }
            return local;
        }

        public void CloseLocal(List<string> local)
        {
            lock (_lock)
            {
                // Removes the list by reference; a list that is not open is ignored.
                _locals.Remove(local);
            }
        }
    }
}
