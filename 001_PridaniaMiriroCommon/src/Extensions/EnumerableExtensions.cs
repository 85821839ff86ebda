using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Pridania.Miriro.Common.Contracts;
using Pridania.Miriro.Common.Contribution;

namespace Pridania.Miriro.Common.Extensions
{
    /// <summary>
    /// Provides several useful methods to the <see cref="System.Collections.Generic.IEnumerable{T}"/> objects.
    /// </summary>
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Gets the next element within the sequence that matches the selector, starting by the given item.
        /// </summary>
        /// <typeparam name="T">The type of the element.</typeparam>
        /// <param name="seq">The sequence of elements.</param>
        /// <param name="item">The item.</param>
        /// <param name="selector">The selector.</param>
        /// <returns></returns>
        public static T NextWhere<T>(this IEnumerable<T> seq, T item, Func<T, bool> selector) where T : class
        {
            bool itemFound = false;
            IEnumerator<T> enumerator = seq.GetEnumerator();
            while (enumerator.MoveNext())
            {
                // With the class constraint, == compares references, so only the same instance
                // counts, not an equal one. Only the first occurrence is used.
                if (enumerator.Current == item)
                {
                    itemFound = true;
                    break;
                }
            }

            // The search starts after the item, so the item itself is never tested. Null comes
            // back when the item is absent or nothing after it matches.
            if (itemFound)
            {
                while (enumerator.MoveNext())
                {
                    if (selector(enumerator.Current))
                    {
                        return enumerator.Current;
                    }
                }
            }

            return default(T);
        }

        /// <summary>
        /// Checks whether <paramref name="value"/> contains the given <paramref name="sequence"/>.
        /// </summary>
        /// <typeparam name="T">The type of the elements</typeparam>
        /// <param name="value">The value.</param>
        /// <param name="sequence">The sequence.</param>
        /// <returns></returns>
        public static bool ContainsSequence<T>(this IEnumerable<T> value, IEnumerable<T> sequence)
        {
            bool retVal = true;
            // Tests membership only, so order, contiguity and repeat counts are ignored, and an
            // empty sequence always gives true. Each item rescans value.
            foreach (var item in sequence)
            {
                if (!value.Contains(item))
                {
                    retVal = false;
                    break;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Applies an <paramref name="action"/> to every element of the <paramref name="value"/> sequence.
        /// </summary>
        /// <typeparam name="T">The type of the elements.</typeparam>
        /// <param name="value">The value.</param>
        /// <param name="action">The action.</param>
        public static void ForEach<T>(this IEnumerable<T> value, Action<T> action)
        {
            // A null sequence is a no-op.
            if (value != null)
            {
                foreach (var obj in value)
                {
                    action(obj);
                }
            }
        }

        /// <summary>
        /// Converts an instance of <see cref="IEnumerable"/> to an instance of <see cref="IEnumerable{T}"/>.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public static IEnumerable<T> ToEnumerable<T>(this IEnumerable value)
        {
            foreach (var item in value)
            {
                // The cast is deferred, so a mismatching element throws InvalidCastException only
                // when enumeration reaches it.
                yield return (T)item;
            }
        }

        /// <summary>
        /// Converts an instance of <see cref="IEnumerable"/> to an instance of <see cref="IExtendedEnumerable{T}"/>.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value">The value.</param>
        /// <returns> </returns>
        public static IExtendedEnumerable<T> ToExtendedEnumerable<T>(this IEnumerable value)
        {
            return new ExtendedEnumerableList<T>(value.ToEnumerable<T>());
        }

        /// <summary>
        /// Converts an instance of <see cref="IEnumerable"/> to an instance of <see cref="IExtendedEnumerable{T}"/> and takes the first <paramref name="capacity"/> items.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value">The value.</param>
        /// <param name="capacity">The capacity.</param>
        /// <returns> </returns>
        public static IExtendedEnumerable<T> ToExtendedEnumerable<T>(this IEnumerable value, int capacity)
        {
            // A capacity of zero or less gives an empty sequence, since Take does not throw for
            // it.
            return new ExtendedEnumerableList<T>(value.ToEnumerable<T>().Take(capacity));
        }

        /// <summary>
        /// Processes a sequence that may contain duplicate strings and transforms it to a sequence where each elements is unique.
        /// </summary>
        /// <param name="sequence">The instance of <see cref="IEnumerable{T}"/> to process.</param>
        /// <remarks>
        /// Example: input: { "a", "b", "b", "b", "c", "d", "d" }
        /// output: { "a", "b", "b [1]", "b [2]", "c", "d", "d [1]" }
        /// </remarks>
        /// <returns></returns>
        public static IEnumerable<string> MakeUnique(this IEnumerable<string> sequence)
        {
            List<KeyValuePair<string, int>> source = new List<KeyValuePair<string, int>>();
            using (IEnumerator<string> enumerator = sequence.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    var str = enumerator.Current;
                    var kv = source.LastOrDefault(item => item.Key.EqualsIgnoreCaseSafe(str));
                    // Each string gets one more than the last case-insensitive match already seen,
                    // or 0 if there is none; the default pair stands for "not found". Input { "b",
                    // "B", "b" } yields counters 0, 1, 2.
                    source.Add(kv.Equals(default(KeyValuePair<string, int>)) ? new KeyValuePair<string, int>(str, 0) : new KeyValuePair<string, int>(str, kv.Value + 1));
                }
            }
            // Counter 0 leaves the string unchanged, so the first occurrence keeps its original
            // text and casing, and later ones get " [n]".
            return source.Select(keyValuePair => keyValuePair.Value == 0 ? keyValuePair.Key : $"{keyValuePair.Key} [{keyValuePair.Value}]");
        }

        /// <summary>
        /// Flattenes the specified two dimensional array by using column and row wise enumeration.
        /// </summary>
        /// <typeparam name="T">The type of elements.</typeparam>
        /// <param name="map">The array to flatten.</param>
        /// <param name="is1BasedArray">if set to <c>true</c> use a 1-based array. Otherwise, using a 0-based array.</param>
        /// <returns>The flatted array.</returns>
        public static IEnumerable<T> Flatten<T>(this T[,] map, bool is1BasedArray = false)
        {
            int rowOrigin = is1BasedArray == true ? 1 : 0;
            int columnOrigin = is1BasedArray == true ? 1 : 0;
            // Indices run from the origin to length + origin - 1, so with is1BasedArray the array
            // must have lower bound 1 in both dimensions, or the indexer throws. Rows are
            // outermost: a 2x3 array yields [0,0], [0,1], [0,2], [1,0], [1,1], [1,2].
            for (int rowPosition = rowOrigin; rowPosition < map.GetLength(0) + rowOrigin; rowPosition++)
            {
                for (int columnPosition = columnOrigin; columnPosition < map.GetLength(1) + columnOrigin; columnPosition++)
                {
                    yield return map[rowPosition, columnPosition];
                }
            }

            yield break;
        }

        /// <summary>
        /// Compares two elements, which are indexed by <paramref name="element1"/> and <paramref name="element2"/> of <paramref name="sequence"/>,
        /// using an equality comparator <paramref name="function"/>
        /// </summary>
        /// <param name="sequence">The sequence.</param>
        /// <typeparam name="T">Type of the elements of <paramref name="sequence"/>.</typeparam>
        /// <param name="element1">The index of the element to compare with.</param>
        /// <param name="element2">The index of the element against to compare.</param>
        /// <param name="function">A function to test each element for a condition.</param>
        public static bool CompareElements<T>(this IEnumerable<T> sequence, int element1, int element2, Func<T, T, bool> function)
        {
            // An out-of-range index gives false, the same result as a comparison that fails. Count
            // and each ElementAt enumerate the sequence again.
            if (Math.Min(element1, element2) < 0 || Math.Max(element1, element2) >= sequence.Count())
                return false;
            T obj1 = sequence.ElementAt<T>(element1);
            T obj2 = sequence.ElementAt<T>(element2);
            return function.Invoke(obj1, obj2);
        }

        /// <summary>
        /// Applies a Zip() method with a three sequences.
        /// </summary>
        /// <typeparam name="TFirst">The 1st sequence type.</typeparam>
        /// <typeparam name="TSecond">The 2nd sequence type.</typeparam>
        /// <typeparam name="TThird">The 3rd sequence type.</typeparam>
        /// <typeparam name="TResult">The result type.</typeparam>
        /// <param name="first">The 1st sequence.</param>
        /// <param name="second">The 2nd sequence.</param>
        /// <param name="third">The 3rd sequence.</param>
        /// <param name="resultSelector">The selector-function which returns a result element for each set of elements of the input sequences</param>
        /// <returns>New sequence.</returns>
        public static IEnumerable<TResult> Zip<TFirst, TSecond, TThird, TResult>(this IEnumerable<TFirst> first, IEnumerable<TSecond> second, IEnumerable<TThird> third, Func<TFirst, TSecond, TThird, TResult> resultSelector)
        {
            // Because this is an iterator method, these null checks run only when enumeration
            // starts, not when Zip is called, so a bad argument surfaces at the first MoveNext.
            if (first == null)
            {
                throw new ArgumentNullException(nameof(first));
            }

            if (second == null)
            {
                throw new ArgumentNullException(nameof(second));
            }

            if (third == null)
            {
                throw new ArgumentNullException(nameof(third));
            }

            if (resultSelector == null)
            {
                throw new ArgumentNullException(nameof(resultSelector));
            }
            
            using (var xe = first.GetEnumerator())
            using (var ye = second.GetEnumerator())
            using (var ze = third.GetEnumerator())
            {

                // Stops at the shortest sequence. The && short-circuits, so when first ends the
                // other two are not advanced, while if second ends, first has already consumed one
                // extra element.
                while (xe.MoveNext() && ye.MoveNext() && ze.MoveNext())
                {
                    yield return resultSelector(xe.Current, ye.Current, ze.Current);
                }
            }
        }

        /// <summary>
        /// Count the elements of a sequence using slow enumeration.
        /// </summary>
        /// <param name="seq">Sequence.</param>
        /// <returns>The number  of elements.</returns>
        public static int Count(this IEnumerable seq)
        {
            int result = 0;
            foreach (object obj in seq)
                ++result;
            return result;
        }

        /// <summary>
        /// Creates a singleton array from the specified object or returns an empty array if the object is null.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj">The object.</param>
        public static T[] ToScalarArray<T>(this T obj)
        {
            // Nullable<T> is a value type, so a null int? still yields a one-element array holding
            // null.
            if (!typeof(T).IsValueType && (object)obj == null)
                return new T[0];
            return new T[1] { obj };
        }

        /// <summary>
        /// Takes only objects of type <typeparamref name="TResult"/>, the others will be skipped.
        /// </summary>
        /// <typeparam name="TResult"></typeparam>
        /// <param name="source">The source.</param>
        /// <returns></returns>
        public static IEnumerable<TResult> TakeOfType<TResult>(this IEnumerable source)
        {
            foreach (object obj in source)
            {
                // A null element fails the is test and is skipped.
                if (obj is TResult)
                {
                    yield return (TResult)obj;
                }
            }
        }
        
        /// <summary>
        /// Converts to <see cref="Dictionary{TKey,TValue}"/> with a check of null keys
        /// </summary>
        /// <typeparam name="TSource"></typeparam>
        /// <typeparam name="TKey"></typeparam>
        /// <typeparam name="TValue"></typeparam>
        /// <param name="source"></param>
        /// <param name="keySelector"></param>
        /// <param name="elementSelector"></param>
        /// <returns></returns>
        public static Dictionary<TKey, TValue> ToDictionarySafe<TSource, TKey, TValue>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector, Func<TSource, TValue> elementSelector)
        {
            Dictionary<TKey, TValue> result = new Dictionary<TKey, TValue>();
            foreach (var item in source)
            {
                var key = keySelector(item);
                var value = elementSelector(item);
                // Items with a null key are dropped after elementSelector has already run on them.
                // A repeated key overwrites the earlier value, so the last one wins.
                if (typeof(TKey).IsValueType || key != null)
                {
                    result[key] = value;
                }
            }

            return result;
        }

        /// <summary>
        /// Creates a hash code for the specified collection independent of the order of elements.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source">The source.</param>
        public static int SafeCollectionHashCode<T>(this IEnumerable<T> source)
        {
            int result = 0;
            if (source != null)
            {
                foreach (var item in source)
                {
                    // XOR makes the result independent of order, but equal items cancel out: { x,
                    // x }, an empty collection and a null one all give 0.
                    result = result ^ item.GetHashCode();
                }
            }

            return result;
        }
       
        /// <summary>
        /// Merges two sequences: if one sequence is shorter than the other, its default values are used.
        /// </summary>
        /// <typeparam name="TFirst">The type of the first sequence.</typeparam>
        /// <typeparam name="TSecond">The type of the second sequence.</typeparam>
        /// <typeparam name="TResult">The result.</typeparam>
        /// <param name="seq0">an <see cref="IEnumerable{TFirst}" /> containing the first sequence.</param>
        /// <param name="seq1">a <see cref="IEnumerable{TSecond}" /> containing the second sequence.</param>
        /// <param name="projection">resultSelector
        /// <para>
        /// a projection function <see cref="Func{TFirst, TSecond, TResult}" /> mixing items of both sequences
        /// </para>
        /// </param>
        /// <returns>a <see cref="IEnumerable{TResult}" /> containing all the items merged by the <paramref name="projection" />.</returns>
        public static IEnumerable<TResult> PairToLonger<TFirst, TSecond, TResult>(this IEnumerable<TFirst> seq0, IEnumerable<TSecond> seq1, Func<TFirst, TSecond, TResult> projection)
        {
            using (IEnumerator<TSecond> enumerator = seq1.GetEnumerator())
            {
                // Once seq1 runs out, MoveNext keeps returning false, so the remaining seq0 items
                // are paired with default(TSecond).
                foreach (TFirst seq in seq0)
                    yield return projection(seq, enumerator.MoveNext() ? enumerator.Current : default(TSecond));
                // Runs only when seq1 is longer, and its leftover items are paired with
                // default(TFirst). Lengths 3 and 5 give 5 results.
                while (enumerator.MoveNext())
                    yield return projection(default(TFirst), enumerator.Current);
            }
        }
    }
}
