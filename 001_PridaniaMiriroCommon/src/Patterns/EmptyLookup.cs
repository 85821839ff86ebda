/*
 * An ILookup that never has any keys, shared as one instance through Singleton, for callers that
 * need a lookup but have no data.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Pridania.Miriro.Common.Patterns
{
    /// <summary>
    /// The shared lookup without any key.
    /// </summary>
    public sealed class EmptyLookup<TKey, TElement> : Singleton<EmptyLookup<TKey, TElement>>, ILookup<TKey, TElement>
    {
        public int Count => 0;

        /// <summary>
        /// Any key yields an empty sequence instead of throwing.
        /// </summary>
        public IEnumerable<TElement> this[TKey key] => Enumerable.Empty<TElement>();

        public bool Contains(TKey key)
        {
            return false;
        }

        public IEnumerator<IGrouping<TKey, TElement>> GetEnumerator()
        {
            return Enumerable.Empty<IGrouping<TKey, TElement>>().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            // The non-generic enumerator hands off to the generic one, so both enumerate nothing.
            return GetEnumerator();
        }
    }
}
