/*
 * Flattens lookups into key/value pairs and compares two lookups by that flattened sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;

namespace Pridania.Miriro.Common.Extensions
{
    public static class ILookupExtensions
    {
        public static bool LookupEqual<T0, T1>(this ILookup<T0, T1> l0, ILookup<T0, T1> l1)
        {
            // The comparison is order-sensitive, so the same pairs in a different group or value
            // order compare unequal.
            return l0.ToKeyValuePair().SequenceEqual(l1.ToKeyValuePair());
        }

        public static IEnumerable<KeyValuePair<T0, T1>> ToKeyValuePair<T0, T1>(this ILookup<T0, T1> lookup)
        {
            foreach (var group in lookup)
            {
                foreach (var value in group)
                {
                    // Yields one pair per value; for example, key A with values 1 and 2 gives
                    // (A,1) and then (A,2).
                    yield return new KeyValuePair<T0, T1>(group.Key, value);
                }
            }
        }
    }
}
