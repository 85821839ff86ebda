using System;
using System.Collections.Generic;
using System.Diagnostics;
using Pridania.Miriro.Common.Logging;

namespace Pridania.Miriro.Common.Analytics
{
    /// <summary>
    /// Writes log lines of one module and caller into the add-in's <see cref="IPridaniaLog"/>, and from there into its <see cref="ILogger"/>.
    /// Created with a local log, it keeps every line written anywhere until it is disposed (<see cref="Local"/>).
    /// </summary>
    public class PridaniaLogProxy : IDisposable
    {
        private readonly IPridaniaLog _log;
        private readonly string _module;
        private readonly string _comment;
        private readonly string _caller;
        private readonly List<string> _local;

        public PridaniaLogProxy(string module, string caller)
            : this(PridaniaFactory.GetInstance<IPridaniaLog>(), module, caller)
        {
        }

        public PridaniaLogProxy(IPridaniaLog log, string module, string caller)
            : this(log, module, string.Empty, caller, false)
        {
        }

        public PridaniaLogProxy(IPridaniaLog log, string module, string caller, bool createLocal)
            : this(log, module, string.Empty, caller, createLocal)
        {
        }

        public PridaniaLogProxy(IPridaniaLog log, string module, string comment, string caller)
            : this(log, module, comment, caller, false)
        {
        }

        private PridaniaLogProxy(IPridaniaLog log, string module, string comment, string caller, bool createLocal)
        {
            _log = log;
            _module = module;
            _comment = comment;
            _caller = caller;
            _local = createLocal ? log.OpenLocal() : null;
        }

        /// <summary>
        /// The lines written while this proxy is open, if it was created with a local log; else null
        /// </summary>
        public List<string> Local => _local;

        public void Log(string message, string module = null, string caller = null)
        {
            var text = string.IsNullOrEmpty(_comment) ? message : $"({_comment}) {message}";
            _log.Log(text, string.IsNullOrEmpty(module) ? _module : module, string.IsNullOrEmpty(caller) ? _caller : caller);
        }

        /// <summary>
        /// Logs the start of the block now and its end, with the time it took, when the result is disposed
        /// </summary>
        public IDisposable LogBlock(string block, string module, string caller)
        {
            Log(block + " start", module, caller);
            return new LogBlockScope(this, block, module, caller);
        }

        public void Dispose()
        {
            if (_local != null)
            {
                _log.CloseLocal(_local);
            }
        }

        private sealed class LogBlockScope : IDisposable
        {
            private readonly PridaniaLogProxy _proxy;
            private readonly string _block;
            private readonly string _module;
            private readonly string _caller;
            private readonly Stopwatch _watch = Stopwatch.StartNew();

            public LogBlockScope(PridaniaLogProxy proxy, string block, string module, string caller)
            {
                _proxy = proxy;
                _block = block;
                _module = module;
                _caller = caller;
            }

            public void Dispose()
            {
                _proxy.Log($"{_block} end ({_watch.ElapsedMilliseconds} ms)", _module, _caller);
            }
        }
    }
}
