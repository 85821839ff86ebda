// Stand-in for the PowerPoint object model (Microsoft.Office.Interop.PowerPoint): holds in memory what the add-in sets and reads back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Designs : IEnumerable
    {
        private readonly Presentation _presentation;
        private readonly List<Design> _items = new List<Design>();

        internal Designs(Presentation presentation)
        {
            _presentation = presentation;
        }

        public object Parent => _presentation;

        public int Count => _items.Count;

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public Design this[object Index] => Item(Index);

        public Design Item(object Index)
        {
            if (Index is string name)
            {
                // A name not found throws ArgumentException here, where PowerPoint raises a
                // COMException.
                return _items.FirstOrDefault(a => a.Name == name) ?? throw new ArgumentException("Item " + name + " not found in the Designs collection.");
            }
            return _items[Convert.ToInt32(Index) - 1];
        }

        public Design Add(string designName, int Index = -1)
        {
            var design = new Design(_presentation, designName);
            _items.Insert(Index < 1 ? _items.Count : Math.Min(Index, _items.Count + 1) - 1, design);
            return design;
        }

        public IEnumerator GetEnumerator()
        {
            return _items.ToList().GetEnumerator();
        }

        internal int IndexOf(Design design)
        {
            return _items.IndexOf(design) + 1;
        }

        internal void Remove(Design design)
        {
            _items.Remove(design);
        }
    }
}
