// Stand-in for the Excel object model (Microsoft.Office.Interop.Excel): holds in memory what the add-in sets and reads back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.Excel
{
    public class Sheets : IEnumerable
    {
        private readonly Workbook _workbook;
        private readonly List<Worksheet> _items = new List<Worksheet>();

        internal Sheets(Workbook workbook)
        {
            _workbook = workbook;
        }

        public object Parent => _workbook;

        public int Count => _items.Count;

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public object this[object Index] => Item(Index);

        /// <summary>
        /// A bad name or number throws a .NET argument exception here, where Excel raises a COM
        /// error.
        /// </summary>
        public object Item(object Index)
        {
            if (Index is string name)
            {
                return _items.FirstOrDefault(a => string.Equals(a.Name, name, StringComparison.OrdinalIgnoreCase))
                    ?? throw new ArgumentException("Sheet " + name + " not found.");
            }
            return _items[Convert.ToInt32(Index) - 1];
        }

        /// <summary>
        /// Without Before or After this appends the sheet last, where Excel inserts it before the
        /// active sheet.
        /// </summary>
        public object Add(object Before = null, object After = null, object Count = null, object Type = null)
        {
            int index = _items.Count;
            if (Before is Worksheet before)
            {
                index = _items.IndexOf(before);
            }
            else if (After is Worksheet after)
            {
                index = _items.IndexOf(after) + 1;
            }
            int number = 1;
            while (_items.Any(a => a.Name == "Sheet" + number))
            {
                number++;
            }
            var sheet = new Worksheet(_workbook, "Sheet" + number);
            _items.Insert(index, sheet);
            return sheet;
        }

        public IEnumerator GetEnumerator()
        {
            return _items.ToList().GetEnumerator();
        }

        internal int IndexOf(Worksheet sheet)
        {
            return _items.IndexOf(sheet) + 1;
        }

        internal void Remove(Worksheet sheet)
        {
            _items.Remove(sheet);
        }
    }
}
