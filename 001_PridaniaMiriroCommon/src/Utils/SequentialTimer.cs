/*
 * Runs an action on a one-shot timer that is re-armed only after each call returns, so calls never
 * overlap and each interval counts from the end of the last call. One lock guards the state shared
 * by Setup, ForceTick, OnTick and Dispose. While a call runs, Setup and ForceTick leave the timer
 * alone, and OnTick applies their values when it re-arms.
 */
using System;
using System.Threading;

namespace Pridania.Miriro.Common.Utils
{
    /// <summary>
    /// Calls an action every interval, one call after the other: the next interval starts when the call has returned.
    /// </summary>
    public sealed class SequentialTimer : IDisposable
    {
        private readonly Action _action;
        private readonly object _lock = new object();
        private readonly Timer _timer;
        /// <summary>
        /// True while OnTick runs the action; a tick arriving meanwhile returns at once.
        /// </summary>
        private bool _isTicking;
        /// <summary>
        /// Delay asked for by ForceTick during a call, used once in place of the interval at the
        /// next re-arm.
        /// </summary>
        private int? _forcedDelay;

        public SequentialTimer(bool enabled, int intervallMS, Action action)
        {
            _action = action;
            // Created disarmed; Setup below sets the first due time.
            _timer = new Timer(OnTick, null, Timeout.Infinite, Timeout.Infinite);
            Setup(enabled, intervallMS);
        }

        public bool Enabled { get; private set; }

        public int IntervallMS { get; private set; }

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Sets whether the timer ticks and the delay between the ticks.
        /// </summary>
        public void Setup(bool enabled, int intervallMS)
        {
            lock (_lock)
            {
                Enabled = enabled;
                IntervallMS = intervallMS;
                if (!IsDisposed && !_isTicking)
                {
                    _timer.Change(enabled ? intervallMS : Timeout.Infinite, Timeout.Infinite);
                }
            }
        }

        /// <summary>
        /// Ticks after <paramref name="delayMilliseconds"/>, at the latest after one interval.
        /// </summary>
        public void ForceTick(int delayMilliseconds)
        {
            lock (_lock)
            {
                if (Enabled && !IsDisposed)
                {
                    if (_isTicking)
                    {
                        // Example: with an interval of 5000, ForceTick(200) gives 200 and
                        // ForceTick(9000) gives 5000.
                        _forcedDelay = Math.Min(delayMilliseconds, IntervallMS);
                    }
                    else
                    {
                        _timer.Change(Math.Min(delayMilliseconds, IntervallMS), Timeout.Infinite);
                    }
                }
            }
        }

        private void OnTick(object state)
        {
            lock (_lock)
            {
                if (_isTicking)
                {
                    return;
                }
                _isTicking = true;
            }
            try
            {
                if (Enabled && !IsDisposed)
                {
                    // Runs outside the lock, so the other members aren't blocked for its length;
                    // the finally block clears _isTicking even if it throws.
                    _action();
                }
            }
            finally
            {
                lock (_lock)
                {
                    _isTicking = false;
                    int dueTime = _forcedDelay ?? IntervallMS;
                    _forcedDelay = null;
                    if (Enabled && !IsDisposed)
                    {
                        _timer.Change(dueTime, Timeout.Infinite);
                    }
                }
            }
        }

        public void Dispose()
        {
            lock (_lock)
            {
                if (IsDisposed)
                {
                    return;
                }
                // Set under the lock, so an OnTick finishing later sees it and leaves the disposed
                // timer alone.
                IsDisposed = true;
                _timer.Dispose();
            }
        }
    }
}
