/*
 * An ObservableCollection with an extra event that also calls a newly attached handler once.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Pridania.Miriro.Common.Model
{
    public class ObservableCollectionEx<T> : ObservableCollection<T>
    {
        #region  events

        /// <summary>
        /// Collection Changed event with Initial call on attachment.
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChangedInit
        {
            add
            {
                // The handler runs once with null args before it subscribes, so it must accept a
                // null NotifyCollectionChangedEventArgs.
                value(this, null);
                CollectionChanged += value;
            }

            remove
            {
                CollectionChanged -= value;
            }
        }

        #endregion
    }
}
