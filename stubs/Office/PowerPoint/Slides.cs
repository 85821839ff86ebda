// Stand-in for the PowerPoint object model (Microsoft.Office.Interop.PowerPoint): holds in memory what the add-in sets and reads back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Slides : IEnumerable
    {
        private readonly Presentation _presentation;
        private readonly List<Slide> _items = new List<Slide>();
        private int _lastSlideId = 255;

        internal Slides(Presentation presentation)
        {
            _presentation = presentation;
        }

        public object Parent => _presentation;

        public int Count => _items.Count;

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public Slide this[object Index] => Item(Index);

        public Slide Item(object Index)
        {
            if (Index is string name)
            {
                return _items.FirstOrDefault(a => a.Name == name) ?? throw new ArgumentException("Item " + name + " not found in the Slides collection.");
            }
            int position = Convert.ToInt32(Index);
            // PowerPoint raises a COMException for an out-of-range index or an unknown name, but
            // this stub throws ArgumentOutOfRangeException or ArgumentException.
            if (position < 1 || position > _items.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(Index), "Slides.Item : Integer out of range. " + position + " is not in the valid range of 1 to " + _items.Count + ".");
            }
            return _items[position - 1];
        }

        // New slides take the placeholders of the layout that matches the PpSlideLayout.
        public Slide Add(int Index, PpSlideLayout Layout)
        {
            return AddSlide(Index, _presentation.SlideMaster.CustomLayouts.ForLayout(Layout), Layout);
        }

        public Slide AddSlide(int Index, CustomLayout pCustomLayout)
        {
            return AddSlide(Index, pCustomLayout, pCustomLayout.SlideLayout);
        }

        public Slide FindBySlideID(int SlideID)
        {
            return _items.FirstOrDefault(a => a.SlideID == SlideID) ?? throw new ArgumentException("Slides.FindBySlideID : Item " + SlideID + " not found.");
        }

        public SlideRange Range(object Index = null)
        {
            if (Index == null || Index is Missing)
            {
                return new SlideRange(_items);
            }
            if (Index is IEnumerable many && !(Index is string))
            {
                return new SlideRange(many.Cast<object>().Select(Item));
            }
            return new SlideRange(new[] { Item(Index) });
        }

        public SlideRange Paste(int Index = -1)
        {
            if (!(_presentation.Application.Clipboard is List<Slide> slides))
            {
                throw new System.Runtime.InteropServices.COMException("Slides.Paste : Invalid request.  Clipboard is empty or contains data which may not be pasted here.");
            }
            int index = Index == -1 ? Count + 1 : Index;
            return new SlideRange(slides.Select((slide, i) => InsertCopy(slide, index + i)).ToList());
        }

        public IEnumerator GetEnumerator()
        {
            return _items.ToList().GetEnumerator();
        }

        internal int IndexOf(Slide slide)
        {
            return _items.IndexOf(slide) + 1;
        }

        internal void Remove(Slide slide)
        {
            _items.Remove(slide);
        }

        internal Slide InsertCopy(Slide source, int index)
        {
            var slide = new Slide(_presentation, ++_lastSlideId, source.Layout, _presentation.SlideMaster.CustomLayouts.ForLayout(source.Layout)) { Name = source.Name };
            foreach (Shape shape in source.Shapes)
            {
                slide.Shapes.Insert(shape.CloneInto(slide.Shapes));
            }
            source.Tags.CopyTo(slide.Tags);
            _items.Insert(Math.Min(Math.Max(index, 1), _items.Count + 1) - 1, slide);
            return slide;
        }

        private Slide AddSlide(int index, CustomLayout customLayout, PpSlideLayout layout)
        {
            // PowerPoint reports an out-of-bounds index as a COMException, but this stub throws
            // ArgumentOutOfRangeException.
            if (index < 1 || index > _items.Count + 1)
            {
                throw new ArgumentOutOfRangeException(nameof(index), "Slides.Add : Index out of bounds.");
            }
            var slide = new Slide(_presentation, ++_lastSlideId, layout, customLayout);
            foreach (Shape placeholder in customLayout.Shapes.Placeholders)
            {
                slide.Shapes.Insert(placeholder.CloneInto(slide.Shapes));
            }
            _items.Insert(index - 1, slide);
            _presentation.Application.OnPresentationNewSlide(slide);
            return slide;
        }
    }
}
