/*
 * Keeps a list of callbacks that a SequentialTimer, created in Initialize, triggers through Tick.
 * Each tick hands every registered callback to InvokerService when the service is Enabled and the
 * invoker is Ready. Initialize must run before Enabled, IntervallMS, Setup or ForceTick, because
 * all of them go through Timer, which is null until then.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Contribution;
using Pridania.Miriro.Common.Service;
using Pridania.Miriro.Common.Utils;
using Timer = System.Threading.Timer;

namespace Pridania.Miriro.Ppt.Base.Service
{
    public class TickService : IDisposable
    {
        public TickService()
        {
            Methods = new List<Action>();
            _tickLock = new object();
        }

        public void Initialize()
        {
            // Passes true, TimeStamp (1000) and Tick to the SequentialTimer; Setup can later
            // change enabled and the interval.
            Timer = new SequentialTimer(true, TimeStamp, Tick);
        }

        public bool Enabled => Timer.Enabled;

        public int IntervallMS => Timer.IntervallMS;

        private static int TimeStamp = 1000;

        public List<Action> Methods { get; }

        /// <summary>
        /// sets up the time
        /// </summary>
        /// <param name="enabled">if the timer is enabled - a disabled timer should not invoke</param>
        /// <param name="intervallMS">the intervall which defines the delay between scheduled ticks or the delay after a forced tick (max delay is intervall like in the scheduled case)</param>
        public void Setup(bool enabled, int intervallMS)
        {
            Timer.Setup(enabled, intervallMS);
        }

        private object _tickLock;
        private SequentialTimer Timer;

        public void Add(Action method)
        {
            Methods.Add(method);
        }

        public bool Remove(Action method)
        {
            return Methods.Remove(method);
        }

        /// <summary>
        /// Forwards to the timer; per the Setup remarks, the delay before a forced tick is at most
        /// one interval.
        /// </summary>
        public void ForceTick(int delayMilliseconds)
        {
            Timer.ForceTick(delayMilliseconds);
        }

        private void Tick()
        {
            if (Enabled)
            {
                var invoker = PridaniaFactory.TryGetInstance<InvokerService>();
                if (invoker != null && invoker.Ready)
                {
                    // The snapshot lets callbacks added or removed during this pass take effect
                    // only on the next tick.
                    var methods = Methods.ToArray();
                    foreach (var method in methods)
                    {
                        Execute.Call(() =>
                        {
                            // Readiness and timer disposal are checked again for each callback, so
                            // callbacks after a Dispose in the same pass are skipped.
                            if (invoker.Ready && !Timer.IsDisposed)
                            {
                                invoker.Invoke(method);
                            }
                        });
                    }
                }
            }
        }

        /// <summary>
        /// The null check allows Dispose without a prior Initialize.
        /// </summary>
        public void Dispose()
        {
            Timer?.Dispose();
        }
    }
}
