/*
 * Combines List<T> with IExtendedEnumerable<T>, so a list can be passed wherever that interface is
 * expected; it adds no members of its own.
 */
using System.Collections.Generic;
using Pridania.Miriro.Common.Contracts;

namespace Pridania.Miriro.Common.Contribution
{
    /// <summary>
    /// See <see cref="IExtendedEnumerable{T}"/>
    /// </summary>
    /// <typeparam name="T">Enumeration type</typeparam>
    public class ExtendedEnumerableList<T> : List<T>, IExtendedEnumerable<T>
    {
        /// <summary>
        /// Starts with an empty list.
        /// </summary>
        public ExtendedEnumerableList()
        { }

        /// <summary>
        /// Copies the collection's items in enumeration order; a null collection makes the
        /// List&lt;T&gt; constructor throw ArgumentNullException.
        /// </summary>
        public ExtendedEnumerableList(IEnumerable<T> collection) : base(collection)
        { }
    }
}
