// Stand-in for the PowerPoint object model (Microsoft.Office.Interop.PowerPoint): holds in memory what the add-in sets and reads back.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Guides : IEnumerable
    {
        private readonly Presentation _presentation;
        private readonly List<Guide> _items = new List<Guide>();

        internal Guides(Presentation presentation)
        {
            _presentation = presentation;
        }

        public int Count => _items.Count;

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public Guide this[int Index] => Item(Index);

        public Guide Item(int Index)
        {
            return _items[Index - 1];
        }

        public Guide Add(PpGuideOrientation Orientation, float Position)
        {
            var guide = new Guide(_presentation.Application, Orientation, Position);
            _items.Add(guide);
            return guide;
        }

        public IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }
}
