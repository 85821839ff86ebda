// Stand-in for the PowerPoint object model (Microsoft.Office.Interop.PowerPoint): holds in memory what the add-in sets and reads back.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Placeholders : IEnumerable
    {
        private readonly List<Shape> _items;

        internal Placeholders(IEnumerable<Shape> items)
        {
            _items = items.ToList();
        }

        public int Count => _items.Count;

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public Shape this[int Index] => Item(Index);

        public Shape Item(int Index)
        {
            return _items[Index - 1];
        }

        public IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }
}
