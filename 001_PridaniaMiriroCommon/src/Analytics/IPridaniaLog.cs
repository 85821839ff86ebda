using System.Collections.Generic;

namespace Pridania.Miriro.Common.Analytics
{
    /// <summary>
    /// The add-in's trace log, written through <see cref="PridaniaLogProxy"/>.
    /// A local log collects the lines written while it is open, e.g. to keep the trace of one validation.
    /// </summary>
    public interface IPridaniaLog
    {
        /// <summary>
        /// Writes one line of the module and caller
        /// </summary>
        void Log(string message, string module, string caller);

        /// <summary>
        /// Opens a local log that receives every line written until it is closed
        /// </summary>
        List<string> OpenLocal();

        /// <summary>
        /// Closes the local log
        /// </summary>
        void CloseLocal(List<string> local);
    }
}
