// Stand-in for the PowerPoint object model (Microsoft.Office.Interop.PowerPoint): holds in memory what the add-in sets and reads back.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class GroupShapes : IEnumerable
    {
        private readonly Shape _group;
        private readonly List<Shape> _items = new List<Shape>();

        internal GroupShapes(Shape group)
        {
            _group = group;
        }

        public object Parent => _group;

        public int Count => _items.Count;

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public Shape this[object Index] => Item(Index);

        public Shape Item(object Index)
        {
            // An unknown name or an index outside 1 to Count throws ArgumentException or
            // ArgumentOutOfRangeException here, where PowerPoint raises a COMException.
            return ShapeLookup.Find(_items, Index);
        }

        public ShapeRange Range(object Index = null)
        {
            return new ShapeRange(_group.Application, _group.Parent, ShapeLookup.Select(_items, Index));
        }

        public IEnumerator GetEnumerator()
        {
            return _items.ToList().GetEnumerator();
        }

        internal void Add(Shape shape)
        {
            shape.ParentGroupShape = _group;
            _items.Add(shape);
        }

        internal void Remove(Shape shape)
        {
            _items.Remove(shape);
            shape.ParentGroupShape = null;
        }
    }
}
