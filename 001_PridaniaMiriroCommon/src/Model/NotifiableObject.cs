/*
 * Wraps a single value held in a pluggable IObjectStore and raises PropertyChanged when that value
 * changes. The store can be in memory, which is the default, or backed by something else such as
 * the configuration file. Writes go through the Value setter, which compares, stores, reads the
 * value back and raises a single ValueChangedEventArgs for "Value". PropertyChangedInit
 * additionally calls a new handler once, straight away, when it attaches.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using Pridania.Miriro.Common.Utils;

namespace Pridania.Miriro.Common.Model
{
    public class NotifiableObject<T> : INotifyPropertyChanged
    {
        private readonly IObjectStore<T> _objectStore;
        private PropertyChangedEventHandler _propertyChanged;
        /// <summary>
        /// Set only while the store is being written. While it is set, NotifyValueChanged does
        /// nothing.
        /// </summary>
        private bool _notifyChangedLocked;

        public NotifiableObject(IObjectStore<T> objectStore)
        {
            _objectStore = objectStore;
        }

        public NotifiableObject() : this(new ObjectStoreMemory<T>()) { }

        public NotifiableObject(T value) : this ()
        {
            Value = value;
        }

        public IObjectStore<T> ObjectStore => _objectStore;

        #region Implementation of INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged
        {
            // Lock-free subscribe. It combines the handler with a snapshot of the delegate, then
            // swaps the result in only if the field still holds that snapshot. If another thread
            // changed the field in between, it retries with the newer delegate.
            add
            {
                PropertyChangedEventHandler initialValue = _propertyChanged;
                PropertyChangedEventHandler computedValue;
                do
                {
                    computedValue = initialValue;
                    var newHandler = (PropertyChangedEventHandler)Delegate.Combine(computedValue, value);
                    initialValue = Interlocked.CompareExchange(ref _propertyChanged, newHandler, computedValue);
                } while (!ReferenceEquals(initialValue, computedValue));
            }
            remove
            {
                PropertyChangedEventHandler initialValue = _propertyChanged;
                PropertyChangedEventHandler computedValue;
                do
                {
                    computedValue = initialValue;
                    var newHandler = (PropertyChangedEventHandler)Delegate.Remove(computedValue, value);
                    initialValue = Interlocked.CompareExchange(ref _propertyChanged, newHandler, computedValue);
                } while (!ReferenceEquals(initialValue, computedValue));
            }
        }

        public event PropertyChangedEventHandler PropertyChangedInit
        {
            add
            {
                // The handler is invoked once with null event args before it is subscribed, so it
                // can start from the current state. Handlers must therefore accept null args.
                value(this, null);
                PropertyChanged += value;
            }
            remove
            {
                PropertyChanged -= value;
            }
        }


        #endregion

        
        #region Implementation of IObjectStore

        public T Value
        {
            get { return ObjectStore.Value; }
            set
            {
                // Setting a value that Comparator.AreSame treats as the current one writes nothing
                // and raises nothing.
                if (!Comparator.AreSame(value, ObjectStore.Value))
                {
                    // The flag suppresses any NotifyValueChanged that happens during the store
                    // write. The finally block clears it even if the store throws, and in that
                    // case no event is raised.
                    SetNotifyChangedLock(true);
                    T conciousOldValue = ObjectStore.Value;
                    try
                    {
                        ObjectStore.Value = value;
                    }
                    finally
                    {
                        SetNotifyChangedLock(false);
                    }

                    // The new value is read back from the store instead of using the incoming
                    // value, so the event reports what the store actually holds.
                    T conciousNewValue = ObjectStore.Value;

                    NotifyValueChanged(conciousOldValue, conciousNewValue);
                }
            }
        }

        private bool GetNotifyChangedLock()
        {
            return _notifyChangedLocked;
        }
        private void SetNotifyChangedLock(bool lockValue)
        {
            _notifyChangedLocked = lockValue;
        }
        #endregion

        /// <summary>
        /// This is public, so outside code can raise a Value change itself. The call is ignored
        /// while a store write is in progress.
        /// </summary>
        public void NotifyValueChanged(object oldValue, object newValue)
        {
            if (!GetNotifyChangedLock())
                InternalNotifyPropertyChanged(nameof(Value), oldValue, newValue);
        }

        protected virtual void InternalNotifyPropertyChanged(string propertyName, object oldValue, object newValue)
        {
            _propertyChanged?.Invoke(this, new Model.Data.ValueChangedEventArgs(propertyName, oldValue, newValue));
        }
    }
}
