// Stand-in for the PowerPoint object model (Microsoft.Office.Interop.PowerPoint): holds in memory what the add-in sets and reads back.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class ShapeRange : IEnumerable
    {
        private readonly List<Shape> _items;

        internal ShapeRange(Application application, object parent, IEnumerable<Shape> shapes)
        {
            Application = application;
            Parent = parent;
            _items = shapes.ToList();
        }

        public Application Application { get; }

        public object Parent { get; }

        public int Count => _items.Count;

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public Shape this[object Index] => Item(Index);

        public MsoTriState HasTable => _items.Count == 1 ? _items[0].HasTable : MsoTriState.msoFalse;

        public Table Table => _items[0].Table;

        public Tags Tags => _items[0].Tags;

        public string Name => _items[0].Name;

        public Shape Item(object Index)
        {
            return ShapeLookup.Find(_items, Index);
        }

        public void Select(MsoTriState Replace = MsoTriState.msoTrue)
        {
            bool replace = Replace != MsoTriState.msoFalse;
            foreach (Shape shape in _items)
            {
                shape.Select(replace ? MsoTriState.msoTrue : MsoTriState.msoFalse);
                replace = false;
            }
        }

        public void Copy()
        {
            Application.Clipboard = _items.ToList();
        }

        public void Cut()
        {
            Copy();
            Delete();
        }

        public void Delete()
        {
            foreach (Shape shape in _items)
            {
                shape.Delete();
            }
        }

        // Puts the shapes into a new group shape that takes their place on the slide.
        public Shape Group()
        {
            Shapes root = _items[0].Root;
            var group = new Shape(root, MsoShapeType.msoGroup)
            {
                AutoShapeType = MsoAutoShapeType.msoShapeMixed,
                Left = _items.Min(a => a.Left),
                Top = _items.Min(a => a.Top),
            };
            group.Width = _items.Max(a => a.Left + a.Width) - group.Left;
            group.Height = _items.Max(a => a.Top + a.Height) - group.Top;
            group.HasTextFrame = MsoTriState.msoFalse;
            foreach (Shape shape in _items)
            {
                root.Remove(shape);
                group.GroupItems.Add(shape);
            }
            return root.Insert(group);
        }

        public void Export(string PathName, PpShapeFormat Filter, int ScaleWidth = 0, int ScaleHeight = 0)
        {
            float width = _items.Max(a => a.Left + a.Width) - _items.Min(a => a.Left);
            float height = _items.Max(a => a.Top + a.Height) - _items.Min(a => a.Top);
            ImageExport.Write(PathName, ScaleWidth > 0 ? ScaleWidth : ImageExport.ToPixels(width), ScaleHeight > 0 ? ScaleHeight : ImageExport.ToPixels(height));
        }

        public IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }
}
