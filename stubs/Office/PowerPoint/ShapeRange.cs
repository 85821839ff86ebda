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

        public TextFrame2 TextFrame2 => _items[0].TextFrame2;

        // Reading gives the first shape's value, setting sets it on every shape of the range.
        public float Left { get => _items[0].Left; set => _items.ForEach(a => a.Left = value); }

        public float Top { get => _items[0].Top; set => _items.ForEach(a => a.Top = value); }

        public float Width { get => _items[0].Width; set => _items.ForEach(a => a.Width = value); }

        public float Height { get => _items[0].Height; set => _items.ForEach(a => a.Height = value); }

        // Lines the shapes up with the edge or centre of their common bounds (or of the slide).
        public void Align(MsoAlignCmd AlignCmd, MsoTriState RelativeTo)
        {
            var presentation = RelativeTo == MsoTriState.msoTrue ? (_items[0].Parent as Slide)?.Parent as Presentation : null;
            float left = presentation != null ? 0f : _items.Min(a => a.Left);
            float top = presentation != null ? 0f : _items.Min(a => a.Top);
            float right = presentation != null ? presentation.PageSetup.SlideWidth : _items.Max(a => a.Left + a.Width);
            float bottom = presentation != null ? presentation.PageSetup.SlideHeight : _items.Max(a => a.Top + a.Height);
            foreach (Shape shape in _items)
            {
                switch (AlignCmd)
                {
                    case MsoAlignCmd.msoAlignLefts: shape.Left = left; break;
                    case MsoAlignCmd.msoAlignCenters: shape.Left = (left + right - shape.Width) / 2f; break;
                    case MsoAlignCmd.msoAlignRights: shape.Left = right - shape.Width; break;
                    case MsoAlignCmd.msoAlignTops: shape.Top = top; break;
                    case MsoAlignCmd.msoAlignMiddles: shape.Top = (top + bottom - shape.Height) / 2f; break;
                    case MsoAlignCmd.msoAlignBottoms: shape.Top = bottom - shape.Height; break;
                }
            }
        }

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
            // As with Shape.Copy, the copy goes to the in-process Application.Clipboard, not the
            // Windows clipboard.
            Application.Clipboard = _items.ToList();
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

        public void Export(string PathName, PpShapeFormat Filter, int ScaleWidth = 0, int ScaleHeight = 0, PpExportMode ExportMode = PpExportMode.ppRelativeToSlide)
        {
            float width = _items.Max(a => a.Left + a.Width) - _items.Min(a => a.Left);
            float height = _items.Max(a => a.Top + a.Height) - _items.Min(a => a.Top);
            // Filter and ExportMode are not used in this stub, so the file is written the same way
            // whatever format is asked for; PowerPoint writes the image in the format that Filter
            // names.
            ImageExport.Write(PathName, ScaleWidth > 0 ? ScaleWidth : ImageExport.ToPixels(width), ScaleHeight > 0 ? ScaleHeight : ImageExport.ToPixels(height));
        }

        public IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }
}
