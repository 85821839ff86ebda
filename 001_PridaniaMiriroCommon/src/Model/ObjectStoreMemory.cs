/*
 * The default in-memory IObjectStore, a plain field that NotifiableObject uses when it is given no
 * other store.
 */
namespace Pridania.Miriro.Common.Model
{
    public class ObjectStoreMemory<T> : IObjectStore<T>
    {
        private T _value;

        public ObjectStoreMemory()
        {
        }

        #region Implementation of IObjectStore

        public T Value { get { return _value; } set { _value = value; } }


        #endregion
    }
}
