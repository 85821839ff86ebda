using System.Collections.Generic;

namespace Pridania.Miriro.Common.Extensions
{
    public static class DictionaryExtensions
    {
        /// <summary>
        /// Sets the value of the key, adding the key when it is missing.
        /// </summary>
        public static void SafeAdd<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue value)
        {
            dictionary[key] = value;
        }
    }
}
