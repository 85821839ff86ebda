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

        public Name Add(object Name = null, object RefersTo = null, object Visible = null, object MacroType = null, object ShortcutKey = null, object Category = null, object NameLocal = null, object RefersToLocal = null)
        {
            string name = (string)(Name ?? NameLocal);
            object refersTo = RefersTo ?? RefersToLocal;
            string formula = refersTo is Range range ? "=" + range.Worksheet.Name + "!" + range.get_Address() : Convert.ToString(refersTo);
            _items.RemoveAll(a => string.Equals(a.NameLocal, name, StringComparison.OrdinalIgnoreCase));
            var item = new Name(_workbook, name, formula);
            _items.Add(item);
            return item;
        }

        public IEnumerator GetEnumerator()
        {
            return _items.ToList().GetEnumerator();
        }

        internal void Remove(Name name)
        {
            _items.Remove(name);
        }
    }
}
