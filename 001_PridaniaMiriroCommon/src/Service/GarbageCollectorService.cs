/*
 * Forces two full collections, each followed by a wait for finalizers, so objects released by
 * finalizers in the first pass are reclaimed in the second.
 */
using System;

namespace Pridania.Miriro.Common.Service
{
    public static class GarbageCollectorService
    {
        public static void ForceCollect()
        {
            GC.Collect(2, GCCollectionMode.Forced);
            GC.WaitForPendingFinalizers();
            GC.Collect(2, GCCollectionMode.Forced);
            GC.WaitForPendingFinalizers();
        }
    }
}
