using System;
using System.Threading;

namespace Pridania.Miriro.Common.Utils
{
    /// <summary>
    /// Holds a value that falls back to its default once the time given with it has passed.
    /// </summary>
    public sealed class AutoResetSemaphore<T>
    {
        private readonly object _lock = new object();
        private T _value;
        private Timer _timer;

        public T Value
        {
            get
            {
                lock (_lock)
                {
                    return _value;
                }
            }
        }

        /// <summary>
        /// Sets the value until <paramref name="duration"/> has passed.
        /// </summary>
        public void Set(T value, TimeSpan duration)
        {
            lock (_lock)
            {
                _value = value;
                _timer?.Dispose();
                _timer = new Timer(_ => Reset(), null, duration, Timeout.InfiniteTimeSpan);
            }
        }

        private void Reset()
        {
            lock (_lock)
            {
                _value = default(T);
                _timer?.Dispose();
                _timer = null;
            }
        }
    }
}
