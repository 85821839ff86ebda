using System;

namespace Pridania.Miriro.Common.Contribution
{
    /// <summary>
    /// A <see cref="ThreadSafeReadOnlyList{T}"/> that anyone may add to and remove from.
    /// </summary>
    public class ThreadSafeList<T> : ThreadSafeReadOnlyList<T>
    {
        public void Add(T item)
        {
            AddItem(item);
        }

        public bool Remove(T item)
        {
            return RemoveItem(item);
        }

        /// <summary>
        /// Removes the item and disposes it.
        /// </summary>
        public bool DisposeRemove(T item)
        {
            var removed = RemoveItem(item);
            (item as IDisposable)?.Dispose();
            return removed;
        }

        /// <summary>
        /// Disposes every item and empties the list.
        /// </summary>
        public void DisposeClear()
        {
            foreach (var item in AllItems())
            {
                DisposeRemove(item);
            }
        }
    }
}
