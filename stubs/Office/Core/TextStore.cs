// Stand-in for the shared Office object model (Microsoft.Office.Core): holds in memory what the add-in sets and reads back.
using System;
using System.Collections.Generic;

namespace Microsoft.Office.Core
{
    // The text of one shape, shared by TextFrame/TextRange and TextFrame2/TextRange2; formats are kept per range.
    internal class TextStore
    {
        private readonly Dictionary<string, object> _formats = new Dictionary<string, object>();

        public string Text { get; set; } = string.Empty;

        public MsoLanguageID LanguageID { get; set; }

        /// <summary>
        /// Each distinct range gets its own object, so a format set on one range is not seen
        /// through an overlapping range, as it would be in Office; for "abc", (1, 3) and (1, -1)
        /// share the key ending ":1:-1".
        /// </summary>
        public T Format<T>(int start, int length) where T : new()
        {
            if (start == 1 && (length == -1 || length >= Text.Length))
            {
                length = -1;
            }
            string key = typeof(T).FullName + ":" + start + ":" + length;
            if (!_formats.TryGetValue(key, out object value))
            {
                value = new T();
                _formats[key] = value;
            }
            return (T)value;
        }

        // Resolves Office's (Start, Length) arguments inside [rangeStart, rangeStart+rangeLength).
        public static void Resolve(int rangeStart, int rangeLength, int start, int length, out int absStart, out int absLength)
        {
            if (start == -1 && length == -1)
            {
                absStart = rangeStart;
                absLength = rangeLength;
                return;
            }
            int relStart = start == -1 ? 1 : Math.Max(1, start);
            int relLength = length == -1 ? 1 : Math.Max(0, length);
            relStart = Math.Min(relStart, rangeLength + 1);
            relLength = Math.Min(relLength, rangeLength - relStart + 1);
            absStart = rangeStart + relStart - 1;
            absLength = relLength;
        }

        public List<Tuple<int, int>> Paragraphs(int rangeStart, int rangeLength)
        {
            var result = new List<Tuple<int, int>>();
            int end = rangeStart - 1 + rangeLength;
            int pos = rangeStart;
            while (pos <= end)
            {
                int cr = Text.IndexOf('\r', pos - 1);
                int stop = cr < 0 || cr + 1 > end ? end : cr + 1;
                result.Add(Tuple.Create(pos, stop - pos + 1));
                pos = stop + 1;
            }
            return result;
        }
    }
}
