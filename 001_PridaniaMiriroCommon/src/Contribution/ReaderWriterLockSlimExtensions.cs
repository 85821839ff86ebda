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
            slim.TryEnterWriteLock(1000);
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
            slim.TryEnterReadLock(1000);
        }
    }
}
