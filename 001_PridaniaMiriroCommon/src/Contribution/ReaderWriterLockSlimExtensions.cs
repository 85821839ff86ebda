using System;
using System.Threading;

namespace Pridania.Miriro.Common.Contribution
{
    /// <summary>
    /// Provides convenience methods for lock timeouts.
    /// </summary>
    public static class ReaderWriterLockSlimExtensions
    {
        /// <summary>
        /// Helper method.
        /// Uses the Default behavior of [1000 ms]
        /// to use infinite blocking, or no blocking, use the
        /// original methods.
        /// </summary>
        /// <param name="slim"></param>
        public static void TryEnterWriteLock(this ReaderWriterLockSlim slim)
        {
            // The instance overload TryEnterWriteLock(int) takes precedence, so this call is not
            // recursive. On success the lock is held and must be released with ExitWriteLock.
            if (!slim.TryEnterWriteLock(1000))
                throw new TimeoutException("Timed out waiting for the write lock.");
        }

        /// <summary>
        /// Helper method.
        /// Uses the Default behavior of [1000 ms]
        /// to use infinite blocking, or no blocking, use the
        /// original methods.
        /// </summary>
        /// <param name="slim"></param>
        public static void TryEnterReadLock(this ReaderWriterLockSlim slim)
        {
            // As above, but for the read lock, which must be released with ExitReadLock. A timeout
            // throws instead of returning false.
            if (!slim.TryEnterReadLock(1000))
                throw new TimeoutException("Timed out waiting for the read lock.");
        }
    }
}
