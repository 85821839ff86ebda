// Stand-in for the PowerPoint object model (Microsoft.Office.Interop.PowerPoint): holds in memory what the add-in sets and reads back.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class CellRange : IEnumerable
    {
        private readonly List<Cell> _items;

        internal CellRange(IEnumerable<Cell> cells)
        {
            _items = cells.ToList();
        }

        public int Count => _items.Count;

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public Cell this[int Index] => Item(Index);

        public Cell Item(int Index)
        {
            return _items[Index - 1];
        }

        public IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }
}
