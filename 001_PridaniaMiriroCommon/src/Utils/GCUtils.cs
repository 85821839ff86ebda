using Pridania.Miriro.Common.Service;

namespace Pridania.Miriro.Common.Utils
{
    /// <summary>
    /// Garbage collection helpers, used to let go of released COM objects (Office interop).
    /// </summary>
    public static class GCUtils
    {
        /// <summary>
        /// Collects and waits for the pending finalizers, twice, so that objects freed by finalizers are collected as well.
        /// </summary>
        public static void CollectTwoTwice()
        {
            // Nothing is collected here; the work is done by GarbageCollectorService.ForceCollect.
            GarbageCollectorService.ForceCollect();
        }
    }
}
