// Stand-in for the Excel object model (Microsoft.Office.Interop.Excel): holds in memory what the add-in sets and reads back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.Excel
{
    public class ListObjects : IEnumerable
    {
        private readonly Worksheet _sheet;
        private readonly List<ListObject> _items = new List<ListObject>();

        internal ListObjects(Worksheet sheet)
        {
            _sheet = sheet;
        }

        public object Parent => _sheet;

        public int Count => _items.Count;

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public ListObject this[object Index] => Item(Index);

        public ListObject Item(object Index)
        {
            if (Index is string name)
            {
                return _items.FirstOrDefault(a => string.Equals(a.Name, name, StringComparison.OrdinalIgnoreCase))
                    ?? throw new ArgumentException("Table " + name + " not found.");
            }
            return _items[Convert.ToInt32(Index) - 1];
        }

        // Source is the range the table covers; its first row holds the headers.
        public ListObject Add(object SourceType = null, object Source = null, object LinkSource = null, object XlListObjectHasHeaders = null, object Destination = null)
        {
            var range = Source as Range ?? _sheet.UsedRange;
            // The name is built from the current count, so after a Delete a new table can get a
            // name already in use. XlListObjectHasHeaders and Destination are ignored.
            var list = new ListObject(_sheet, range, "Table" + (_items.Count + 1));
            _items.Add(list);
            return list;
        }

        public IEnumerator GetEnumerator()
        {
            return _items.ToList().GetEnumerator();
        }

        internal void Remove(ListObject list)
        {
            _items.Remove(list);
        }
    }
}
