/*
 * Serves items from an array copied once at construction, so later changes to the source sequence
 * are not seen.
 */
using System.Collections.Generic;
using System.Linq;

namespace Pridania.Miriro.Common.Model.Data
{
    /// <summary>
    /// Items provider over items already in memory.
    /// </summary>
    public class InMemoryItemsProvider<T> : IItemsProvider<T>
    {
        private readonly T[] _items;

        public InMemoryItemsProvider()
            : this(Enumerable.Empty<T>())
        {
        }

        public InMemoryItemsProvider(IEnumerable<T> items)
        {
            _items = items.ToArray();
        }

        public int FetchCount()
        {
            return _items.Length;
        }

        public IList<T> FetchRange(int startIndex, int count)
        {
            // A start or count past the end gives a shorter or empty list rather than an error.
            return _items.Skip(startIndex).Take(count).ToList();
        }
    }
}
