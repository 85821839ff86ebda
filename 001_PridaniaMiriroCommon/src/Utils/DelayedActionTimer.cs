using System;
using System.Threading;

namespace Pridania.Miriro.Common.Utils
{
    /// <summary>
    /// Calls an action once, a delay after the last <see cref="Trigger"/>: triggers within the delay are folded into one call.
    /// </summary>
    public sealed class DelayedActionTimer : IDisposable
    {
        private readonly Action _action;
        private readonly Timer _timer;

        public DelayedActionTimer(int delayMS, Action action)
        {
            DelayMS = delayMS;
            _action = action;
            _timer = new Timer(_ => Execute.Call(_action, Execute.CatchMode.Log), null, Timeout.Infinite, Timeout.Infinite);
        }

        public int DelayMS { get; }

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// (Re)starts the delay.
        /// </summary>
        public void Trigger()
        {
            if (!IsDisposed)
                _timer.Change(DelayMS, Timeout.Infinite);
        }

        public void Dispose()
        {
            IsDisposed = true;
            _timer.Dispose();
        }
    }
}
