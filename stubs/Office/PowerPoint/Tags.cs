// Stand-in for the PowerPoint object model (Microsoft.Office.Interop.PowerPoint): holds in memory what the add-in sets and reads back.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Tags
    {
        private readonly List<KeyValuePair<string, string>> _items = new List<KeyValuePair<string, string>>();

        public int Count => _items.Count;

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public string this[string Name] => Item(Name);

        // PowerPoint keeps tag names in upper case; an existing name gets its value replaced.
        public void Add(string Name, string Value)
        {
            string name = (Name ?? string.Empty).ToUpperInvariant();
            int index = IndexOf(name);
            if (index >= 0)
            {
                _items[index] = new KeyValuePair<string, string>(name, Value);
            }
            else
            {
                _items.Add(new KeyValuePair<string, string>(name, Value));
            }
        }

        public void Delete(string Name)
        {
            int index = IndexOf(Name);
            if (index >= 0)
            {
                _items.RemoveAt(index);
            }
        }

        public string Item(string Name)
        {
            int index = IndexOf(Name);
            return index >= 0 ? _items[index].Value : string.Empty;
        }

        public string Name(int Index)
        {
            return _items[Index - 1].Key;
        }

        public string Value(int Index)
        {
            return _items[Index - 1].Value;
        }

        /// <summary>
        /// CopyTo has no counterpart in the PowerPoint Tags; it adds each tag to the target through
        /// Add, so a name the target already has gets its value replaced rather than duplicated.
        /// </summary>
        internal void CopyTo(Tags target)
        {
            foreach (var item in _items.ToList())
            {
                target.Add(item.Key, item.Value);
            }
        }

        private int IndexOf(string name)
        {
            return _items.FindIndex(a => string.Equals(a.Key, name, StringComparison.OrdinalIgnoreCase));
        }
    }
}
