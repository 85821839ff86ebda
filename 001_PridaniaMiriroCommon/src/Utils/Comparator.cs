using System.Collections.Generic;

namespace Pridania.Miriro.Common.Utils
{
    /// <summary>
    /// Compares values of any type, null included.
    /// </summary>
    public static class Comparator
    {
        public static bool AreSame<T>(T a, T b)
        {
            return EqualityComparer<T>.Default.Equals(a, b);
        }
    }
}
