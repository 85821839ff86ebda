/*
 * Converts enum values to and from their invariant text, returning a caller-given default whenever
 * the text or XML child element is missing or cannot be parsed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Pridania.Miriro.Common.Extensions
{
    public static class EnumExtensions
    {
        /// <summary>
        /// Alle Werte der Enumeration <typeparamref name="T"/> in der Reihenfolge ihrer Werte
        /// </summary>
        public static IEnumerable<T> Values<T>() where T : struct
        {
            return Enum.GetValues(typeof(T)).Cast<T>();
        }

        public static string ToInvariantString<T>(this T value) where T : struct, Enum
        {
            return value.ToString();
        }

        public static T FromInvariantString<T>(this string invariant, T faulty) where T : struct, Enum
        {
            T value;
            // Enum.TryParse here is case-sensitive and also accepts numeric text such as "7".
            return Enum.TryParse(invariant, out value) ? value : faulty;
        }

        public static T FromInvariantString<T>(this XElement element, string name, T faulty) where T : struct, Enum
        {
            // A null element or a missing child named name both yield faulty.
            return element?.Element(name) != null ? element.Element(name).Value.FromInvariantString(faulty) : faulty;
        }
    }
}
