using System;
using System.Threading;

namespace Pridania.Miriro.Common.Contribution
{
    /// <summary>
    /// A flag that is set as long as at least one holder has set it.
    /// <see cref="Set"/> returns a token that releases its hold on dispose, so it nests with <c>using</c>.
    /// </summary>
    public class CountingSemaphore
    {
        private int _count;

        /// <summary>
        /// True while anyone holds the semaphore.
        /// </summary>
        public bool IsSet()
        {
            return Volatile.Read(ref this._count) > 0;
        }

        /// <summary>
        /// Takes a hold until the returned token is disposed.
        /// </summary>
        /// <returns>Token that releases the hold</returns>
        public IDisposable Set()
        {
            Interlocked.Increment(ref this._count);
            return new Hold(this);
        }

        /// <summary>
        /// Sets the semaphore until <see cref="ForceRelease"/>, if it is not set already.
        /// </summary>
        public void ForceSet()
        {
            Interlocked.CompareExchange(ref this._count, 1, 0);
        }

        /// <summary>
        /// Releases all holds.
        /// </summary>
        public void ForceRelease()
        {
            Interlocked.Exchange(ref this._count, 0);
        }

        private void Release()
        {
            int current;
            do
            {
                current = Volatile.Read(ref this._count);
                if (current <= 0)
                {
                    return;
                }
            }
            while (Interlocked.CompareExchange(ref this._count, current - 1, current) != current);
        }

        private sealed class Hold : IDisposable
        {
            private CountingSemaphore _owner;

            public Hold(CountingSemaphore owner)
            {
                this._owner = owner;
            }

            public void Dispose()
            {
                Interlocked.Exchange(ref this._owner, null)?.Release();
            }
        }
    }
}
