// Stand-in for the PowerPoint object model (Microsoft.Office.Interop.PowerPoint): holds in memory what the add-in sets and reads back.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Columns : IEnumerable
    {
        private readonly Table _table;
        private readonly List<Column> _items = new List<Column>();

        internal Columns(Table table)
        {
            _table = table;
        }

        public int Count => _items.Count;

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public Column this[int Index] => Item(Index);

        public Column Item(int Index)
        {
            return _items[Index - 1];
        }

        public Column Add(int BeforeColumn = -1)
        {
            int index = BeforeColumn < 1 ? _items.Count : BeforeColumn - 1;
            return AddColumn(_items.Count > 0 ? _items[System.Math.Max(0, index - 1)].Width : 100f, index);
        }

        public IEnumerator GetEnumerator()
        {
            return _items.ToList().GetEnumerator();
        }

        internal int IndexOf(Column column)
        {
            return _items.IndexOf(column) + 1;
        }

        internal Column AddColumn(float width, int index)
        {
            var column = new Column(_table) { Width = width };
            _items.Insert(index, column);
            _table.InsertColumn(index);
            return column;
        }

        internal void Remove(Column column)
        {
            int index = _items.IndexOf(column);
            _items.RemoveAt(index);
            _table.RemoveColumn(index);
        }
    }
}
