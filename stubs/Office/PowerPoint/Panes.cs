// Stand-in for the PowerPoint object model (Microsoft.Office.Interop.PowerPoint): holds in memory what the add-in sets and reads back.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Panes : IEnumerable
    {
        private readonly DocumentWindow _window;
        private readonly List<Pane> _items = new List<Pane>();

        internal Panes(DocumentWindow window)
        {
            _window = window;
            Reset();
        }

        public int Count => _items.Count;

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public Pane this[int Index] => Item(Index);

        public Pane Item(int Index)
        {
            return _items[Index - 1];
        }

        public IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        // Normal view has the thumbnail, slide and notes panes; other views have one pane.
        internal void Reset()
        {
            _items.Clear();
            if (_window.ViewType == PpViewType.ppViewNormal)
            {
                _items.Add(new Pane(_window, PpViewType.ppViewThumbnails));
                _items.Add(new Pane(_window, PpViewType.ppViewSlide));
                _items.Add(new Pane(_window, PpViewType.ppViewNotesPage));
            }
            else
            {
                _items.Add(new Pane(_window, _window.ViewType));
            }
        }
    }
}
