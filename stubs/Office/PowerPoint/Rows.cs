// Stand-in for the PowerPoint object model (Microsoft.Office.Interop.PowerPoint): holds in memory what the add-in sets and reads back.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Rows : IEnumerable
    {
        private readonly Table _table;
        private readonly List<Row> _items = new List<Row>();

        internal Rows(Table table)
        {
            _table = table;
        }

        public int Count => _items.Count;

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public Row this[int Index] => Item(Index);

        public Row Item(int Index)
        {
            // An index outside 1 to Count throws the list's ArgumentOutOfRangeException here,
            // where PowerPoint raises a COMException.
            return _items[Index - 1];
        }

        public IEnumerator GetEnumerator()
        {
            return _items.ToList().GetEnumerator();
        }

        internal int IndexOf(Row row)
        {
            return _items.IndexOf(row) + 1;
        }

        internal Row AddRow(float height, int index)
        {
            var row = new Row(_table) { Height = height };
            _items.Insert(index, row);
            _table.InsertRow(index);
            return row;
        }
    }
}
