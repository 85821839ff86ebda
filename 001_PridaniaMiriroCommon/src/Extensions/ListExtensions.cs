/*
 * Small List<T> helpers for adding without duplicates, joining strings one per line, and disposing
 * contents before clearing.
 */
using System.Collections.Generic;
using System.Text;

namespace Pridania.Miriro.Common.Extensions
{
    public static class ListExtensions
    {
        public static void SafeAdd<T>(this List<T> list, T item)
        {
            // Contains uses the type's default equality and scans the whole list, so each add
            // costs O(n).
            if (!list.Contains(item))
            {
                list.Add(item);
            }
        }

        public static string ToItemsString(this List<string> list)
        {
            StringBuilder builder = new StringBuilder();
            foreach (var item in list)
            {
                // Every item, including the last, is followed by a newline; an empty list gives an
                // empty string.
                builder.AppendLine(item);
            }
            return builder.ToString();
        }

        public static void DisposeClear<T>(this List<T> list)
        {
            // Null items and items that are not IDisposable are skipped; an exception from Dispose
            // leaves the list uncleared.
            foreach(var item in list)
            {
                (item as System.IDisposable)?.Dispose();
            }
            list.Clear();
        }
    }
}
