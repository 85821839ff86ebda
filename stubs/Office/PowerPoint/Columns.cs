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

        public IEnumerator GetEnumerator()
        {
            return _items.ToList().GetEnumerator();
        }

        /// <summary>
        /// Unlike PowerPoint's Columns, this stub has no public Add. AddColumn inserts the new
        /// column at a zero-based position.
        /// </summary>
        internal Column AddColumn(float width, int index)
        {
            var column = new Column(_table) { Width = width };
            _items.Insert(index, column);
            _table.InsertColumn(index);
            return column;
        }
    }
}
