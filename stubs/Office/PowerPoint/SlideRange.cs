// Stand-in for the PowerPoint object model (Microsoft.Office.Interop.PowerPoint): holds in memory what the add-in sets and reads back.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class SlideRange : IEnumerable
    {
        private readonly List<Slide> _items;

        internal SlideRange(IEnumerable<Slide> slides)
        {
            _items = slides.ToList();
        }

        public int Count => _items.Count;

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public Slide this[object Index] => Item(Index);

        public int SlideIndex => _items[0].SlideIndex;

        public int SlideID => _items[0].SlideID;

        public Shapes Shapes => _items[0].Shapes;

        public Tags Tags => _items[0].Tags;

        public Slide Item(object Index)
        {
            // This stub takes only numeric indexes, unlike PowerPoint, which also accepts a slide
            // name here; a name makes Convert.ToInt32 throw a FormatException.
            return _items[System.Convert.ToInt32(Index) - 1];
        }

        public void Delete()
        {
            foreach (Slide slide in _items)
            {
                slide.Delete();
            }
        }

        public void Select()
        {
            bool replace = true;
            foreach (Slide slide in _items)
            {
                slide.Application.ActiveWindow.Selection.SelectSlide(slide, replace);
                replace = false;
            }
        }

        public void Copy()
        {
            if (_items.Count > 0)
            {
                _items[0].Application.Clipboard = _items.ToList();
            }
        }

        public IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }
}
