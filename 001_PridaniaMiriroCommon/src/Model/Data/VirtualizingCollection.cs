/*
 * Presents an IItemsProvider's items as a read-only list. It asks the provider for the count once,
 * and for a page of items only when an index in that page is first read. Fetched pages are kept in
 * a dictionary keyed by page number until Dispose clears them. Every member that would change the
 * list throws NotSupportedException.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Pridania.Miriro.Common.Model.Data
{
    /// <summary>
    /// Read-only list for the library list views that fetches its items page by page from an <see cref="IItemsProvider{T}"/> when they are shown.
    /// </summary>
    public class VirtualizingCollection<T> : IList<T>, IList, IDisposable
    {
        private readonly IItemsProvider<T> _itemsProvider;
        /// <summary>
        /// Must be greater than zero, because the indexer divides by it.
        /// </summary>
        private readonly int _pageSize;
        private readonly Dictionary<int, IList<T>> _pages = new Dictionary<int, IList<T>>();
        /// <summary>
        /// -1 means not fetched yet. After the first read of Count the value is kept, so later
        /// changes in the provider's count are not seen.
        /// </summary>
        private int _count = -1;

        public VirtualizingCollection(IItemsProvider<T> itemsProvider, int pageSize)
        {
            _itemsProvider = itemsProvider;
            _pageSize = pageSize;
        }

        public int Count
        {
            get
            {
                if (_count < 0)
                {
                    _count = _itemsProvider.FetchCount();
                }
                return _count;
            }
        }

        public T this[int index]
        {
            get
            {
                if (index < 0 || index >= Count)
                {
                    throw new ArgumentOutOfRangeException(nameof(index));
                }

                // With page size 20, index 45 falls on page 2; that page is fetched as items 40 to
                // 59, and item 5 of it is returned.
                int pageIndex = index / _pageSize;
                if (!_pages.TryGetValue(pageIndex, out IList<T> page))
                {
                    // The page is stored under its number, so each page is fetched from the
                    // provider only once until Dispose.
                    page = _itemsProvider.FetchRange(pageIndex * _pageSize, _pageSize);
                    _pages[pageIndex] = page;
                }
                return page[index % _pageSize];
            }
            set { throw new NotSupportedException(); }
        }

        object IList.this[int index]
        {
            get { return this[index]; }
            set { throw new NotSupportedException(); }
        }

        public bool IsReadOnly => true;

        bool IList.IsFixedSize => false;

        object ICollection.SyncRoot => this;

        bool ICollection.IsSynchronized => false;

        public IEnumerator<T> GetEnumerator()
        {
            // Enumeration, IndexOf and CopyTo read through the indexer, so they fetch every page
            // they pass over.
            for (int i = 0; i < Count; i++)
            {
                yield return this[i];
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public int IndexOf(T item)
        {
            for (int i = 0; i < Count; i++)
            {
                // Uses T's default equality and stops at the first match, so pages after the match
                // are not fetched.
                if (EqualityComparer<T>.Default.Equals(this[i], item))
                {
                    return i;
                }
            }
            return -1;
        }

        int IList.IndexOf(object value)
        {
            // A value of another type is never found.
            return value is T item ? IndexOf(item) : -1;
        }

        public bool Contains(T item)
        {
            return IndexOf(item) >= 0;
        }

        bool IList.Contains(object value)
        {
            return ((IList)this).IndexOf(value) >= 0;
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            for (int i = 0; i < Count; i++)
            {
                array[arrayIndex + i] = this[i];
            }
        }

        void ICollection.CopyTo(Array array, int index)
        {
            for (int i = 0; i < Count; i++)
            {
                array.SetValue(this[i], index + i);
            }
        }

        /// <summary>
        /// Drops the fetched pages.
        /// </summary>
        public void Dispose()
        {
            // Only the pages are dropped; the cached count stays, and reading an item afterwards
            // fetches its page again.
            _pages.Clear();
        }

        public void Add(T item) { throw new NotSupportedException(); }
        int IList.Add(object value) { throw new NotSupportedException(); }
        public void Clear() { throw new NotSupportedException(); }
        public void Insert(int index, T item) { throw new NotSupportedException(); }
        void IList.Insert(int index, object value) { throw new NotSupportedException(); }
        public bool Remove(T item) { throw new NotSupportedException(); }
        void IList.Remove(object value) { throw new NotSupportedException(); }
        public void RemoveAt(int index) { throw new NotSupportedException(); }
    }
}
