// Stand-in for the Excel object model (Microsoft.Office.Interop.Excel): holds in memory what the add-in sets and reads back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.Excel
{
    public class Names : IEnumerable
    {
        private readonly Workbook _workbook;
        private readonly List<Name> _items = new List<Name>();

        internal Names(Workbook workbook)
        {
            _workbook = workbook;
        }

        public object Parent => _workbook;

        public int Count => _items.Count;

        public Name Item(object Index = null, object IndexLocal = null, object RefersTo = null)
        {
            object key = Index ?? IndexLocal;
            if (key is string name)
            {
                return _items.FirstOrDefault(a => string.Equals(a.NameLocal, name, StringComparison.OrdinalIgnoreCase))
                    ?? throw new ArgumentException("Name " + name + " not found.");
            }
            return _items[Convert.ToInt32(key) - 1];
        }

        public Name Add(object Name = null, object RefersTo = null, object Visible = null, object MacroType = null, object ShortcutKey = null, object Category = null, object NameLocal = null, object RefersToLocal = null, object CategoryLocal = null, object RefersToR1C1 = null, object RefersToR1C1Local = null)
        {
            string name = (string)(Given(Name) ?? NameLocal);
            object refersTo = Given(RefersTo) ?? RefersToLocal;
            // The sheet name is not quoted, so a sheet name with spaces gives a formula that Excel
            // would write in quotes.
            string formula = refersTo is Range range ? "=" + range.Worksheet.Name + "!" + range.get_Address() : Convert.ToString(refersTo);
            _items.RemoveAll(a => string.Equals(a.NameLocal, name, StringComparison.OrdinalIgnoreCase));
            var item = new NameItem(_workbook, name, formula, !(Given(Visible) is bool visible) || visible);
            _items.Add(item);
            return item;
        }

        public IEnumerator GetEnumerator()
        {
            return _items.ToList().GetEnumerator();
        }

        private static object Given(object value)
        {
            return value is System.Reflection.Missing ? null : value;
        }

        internal void Remove(Name name)
        {
            _items.Remove(name);
        }
    }
}
