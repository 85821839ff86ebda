// Stand-in for the PowerPoint object model (Microsoft.Office.Interop.PowerPoint): holds in memory what the add-in sets and reads back.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class DocumentWindows : IEnumerable
    {
        private readonly List<DocumentWindow> _items = new List<DocumentWindow>();

        public int Count => _items.Count;

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public DocumentWindow this[int Index] => Item(Index);

        public DocumentWindow Item(int Index)
        {
            return _items[Index - 1];
        }

        public IEnumerator GetEnumerator()
        {
            return _items.ToList().GetEnumerator();
        }

        internal void Add(DocumentWindow window)
        {
            _items.Add(window);
        }

        internal void Remove(DocumentWindow window)
        {
            _items.Remove(window);
        }
    }
}
