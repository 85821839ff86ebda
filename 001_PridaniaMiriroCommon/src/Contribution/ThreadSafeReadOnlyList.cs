/*
 * Keeps the items in one List<T> behind a ReaderWriterLockSlim: public readers take the read lock,
 * while AddItem, RemoveItem and ClearAndAddItems take the write lock and call the ...Unsafe
 * helpers, which expect the caller to hold it. Enumeration and Items return a copy, so a caller
 * can loop while other threads change the list, and ThreadSafeList.DisposeClear can remove items
 * during its own loop.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Pridania.Miriro.Common.Contribution
{
    /// <summary>
    /// A list guarded by a reader/writer lock; readers get copies, subclasses change it under the lock.
    /// </summary>
    public class ThreadSafeReadOnlyList<T> : IEnumerable<T>
    {
        protected readonly List<T> _items = new List<T>();
        /// <summary>
        /// Recursion is allowed so an OnAfterInsert override, which runs under the write lock, can
        /// still call Count, IndexOf or the other readers.
        /// </summary>
        protected readonly ReaderWriterLockSlim _lock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);

        public int Count
        {
            get
            {
                _lock.EnterReadLock();
                try { return _items.Count; }
                finally { _lock.ExitReadLock(); }
            }
        }

        public T this[int index]
        {
            get
            {
                _lock.EnterReadLock();
                try { return _items[index]; }
                finally { _lock.ExitReadLock(); }
            }
        }

        /// <summary>
        /// A copy of the items.
        /// </summary>
        public List<T> Items => AllItems();

        public List<T> AllItems()
        {
            _lock.EnterReadLock();
            try { return new List<T>(_items); }
            finally { _lock.ExitReadLock(); }
        }

        public int IndexOf(T item)
        {
            _lock.EnterReadLock();
            try { return _items.IndexOf(item); }
            finally { _lock.ExitReadLock(); }
        }

        /// <summary>
        /// Called after each insert with the item's index, while the caller holds the write lock.
        /// </summary>
        protected virtual void OnAfterInsert(T item, int index)
        {
        }

        protected void AddItem(T item)
        {
            _lock.EnterWriteLock();
            try { AddItemUnsafe(item); }
            finally { _lock.ExitWriteLock(); }
        }

        protected void AddItemUnsafe(T item)
        {
            _items.Add(item);
            // The new item is last, so its index is Count - 1, e.g. 2 after adding to a list of
            // two.
            OnAfterInsert(item, _items.Count - 1);
        }

        protected void InsertItemUnsafe(T item, int index)
        {
            _items.Insert(index, item);
            OnAfterInsert(item, index);
        }

        protected bool RemoveItem(T item)
        {
            _lock.EnterWriteLock();
            try { return RemoveItemUnsafe(item); }
            finally { _lock.ExitWriteLock(); }
        }

        protected bool RemoveItemUnsafe(T item)
        {
            return _items.Remove(item);
        }

        protected void ClearItemsUnsafe()
        {
            _items.Clear();
        }

        protected void ClearAndAddItems(IEnumerable<T> items)
        {
            _lock.EnterWriteLock();
            try
            {
                // Clearing and refilling under one write lock means readers never see the list
                // half filled; a null sequence leaves it empty.
                ClearItemsUnsafe();
                foreach (var item in items ?? Enumerable.Empty<T>())
                {
                    AddItemUnsafe(item);
                }
            }
            finally { _lock.ExitWriteLock(); }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return AllItems().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
