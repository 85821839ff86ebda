using System;
using System.Collections.Generic;
using System.Linq;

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
    }
}
