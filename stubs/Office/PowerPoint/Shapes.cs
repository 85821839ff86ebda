// Stand-in for the PowerPoint object model (Microsoft.Office.Interop.PowerPoint): holds in memory what the add-in sets and reads back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Shapes : IEnumerable
    {
        private readonly List<Shape> _items = new List<Shape>();
        private int _lastId = 1;

        internal Shapes(Presentation presentation, object parent)
        {
            Presentation = presentation;
            Parent = parent;
        }

        public Application Application => Presentation.Application;

        public object Parent { get; }

        public int Count => _items.Count;

        public Placeholders Placeholders => new Placeholders(_items.Where(a => a.Type == MsoShapeType.msoPlaceholder));

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public Shape this[object Index] => Item(Index);

        internal Presentation Presentation { get; }

        public Shape Item(object Index)
        {
            return ShapeLookup.Find(_items, Index);
        }

        public ShapeRange Range(object Index = null)
        {
            return new ShapeRange(Application, Parent, ShapeLookup.Select(_items, Index));
        }

        public Shape AddShape(MsoAutoShapeType Type, float Left, float Top, float Width, float Height)
        {
            var shape = new Shape(this, MsoShapeType.msoAutoShape) { AutoShapeType = Type, Left = Left, Top = Top, Width = Width, Height = Height };
            shape.Adjustments.Init(Type);
            return Insert(shape);
        }

        public Shape AddLine(float BeginX, float BeginY, float EndX, float EndY)
        {
            // No flip is set here when the line runs right to left or bottom to top, so its
            // direction is lost; PowerPoint keeps the direction in HorizontalFlip and
            // VerticalFlip.
            var shape = new Shape(this, MsoShapeType.msoLine) { Left = Math.Min(BeginX, EndX), Top = Math.Min(BeginY, EndY), Width = Math.Abs(EndX - BeginX), Height = Math.Abs(EndY - BeginY) };
            shape.Fill.Visible = MsoTriState.msoFalse;
            return Insert(shape);
        }

        public Shape AddTextbox(MsoTextOrientation Orientation, float Left, float Top, float Width, float Height)
        {
            var shape = new Shape(this, MsoShapeType.msoTextBox) { AutoShapeType = MsoAutoShapeType.msoShapeRectangle, Left = Left, Top = Top, Width = Width, Height = Height };
            shape.Fill.Visible = MsoTriState.msoFalse;
            shape.Line.Visible = MsoTriState.msoFalse;
            shape.TextFrame2.Orientation = Orientation;
            return Insert(shape);
        }

        public Shape AddTable(int NumRows, int NumColumns, float Left = -1, float Top = -1, float Width = -1, float Height = -1)
        {
            float width = Width < 0 ? Presentation.PageSetup.SlideWidth * 0.8f : Width;
            float height = Height < 0 ? NumRows * 37f : Height;
            var shape = new Shape(this, MsoShapeType.msoTable)
            {
                Left = Left < 0 ? (Presentation.PageSetup.SlideWidth - width) / 2 : Left,
                Top = Top < 0 ? (Presentation.PageSetup.SlideHeight - height) / 2 : Top,
                Width = width,
                Height = height,
            };
            shape.SetTable(new Table(shape, NumRows, NumColumns));
            return Insert(shape);
        }

        public ShapeRange Paste()
        {
            return PasteSpecial();
        }

        // Shapes paste as copies; picture formats paste one picture the size of what was copied.
        public ShapeRange PasteSpecial(PpPasteDataType DataType = PpPasteDataType.ppPasteDefault, MsoTriState DisplayAsIcon = MsoTriState.msoFalse, string IconFileName = "", int IconIndex = 0, string IconLabel = "", MsoTriState Link = MsoTriState.msoFalse)
        {
            // This stub reads the in-process Application.Clipboard, not the Windows clipboard, and
            // ignores DisplayAsIcon, the icon arguments and Link.
            object clipboard = Application.Clipboard ?? throw new System.Runtime.InteropServices.COMException("Shapes.Paste : Invalid request.  Clipboard is empty or contains data which may not be pasted here.");
            var copied = clipboard as List<Shape>;
            bool asPicture = DataType != PpPasteDataType.ppPasteDefault && DataType != PpPasteDataType.ppPasteShape || copied == null;
            var pasted = new List<Shape>();
            if (asPicture)
            {
                var picture = new Shape(this, MsoShapeType.msoPicture) { AutoShapeType = MsoAutoShapeType.msoShapeRectangle };
                if (copied != null && copied.Count > 0)
                {
                    picture.Left = copied.Min(a => a.Left);
                    picture.Top = copied.Min(a => a.Top);
                    picture.Width = copied.Max(a => a.Left + a.Width) - picture.Left;
                    picture.Height = copied.Max(a => a.Top + a.Height) - picture.Top;
                }
                else
                {
                    picture.Width = Presentation.PageSetup.SlideWidth;
                    picture.Height = Presentation.PageSetup.SlideHeight;
                }
                picture.HasTextFrame = MsoTriState.msoFalse;
                pasted.Add(Insert(picture));
            }
            else
            {
                foreach (Shape shape in copied)
                {
                    pasted.Add(Insert(shape.CloneInto(this)));
                }
            }
            return new ShapeRange(Application, Parent, pasted);
        }

        public IEnumerator GetEnumerator()
        {
            return _items.ToList().GetEnumerator();
        }

        internal int NextId()
        {
            return ++_lastId;
        }

        internal Shape Insert(Shape shape)
        {
            _items.Add(shape);
            return shape;
        }

        internal void Remove(Shape shape)
        {
            _items.Remove(shape);
        }

        // Moves the shape to the back (first) or the front (last) of the drawing order.
        internal void MoveTo(Shape shape, bool back)
        {
            _items.Remove(shape);
            if (back)
            {
                _items.Insert(0, shape);
            }
            else
            {
                _items.Add(shape);
            }
        }

        internal int ZOrderOf(Shape shape)
        {
            return _items.IndexOf(shape.TopLevelShape) + 1;
        }

        internal Shape AddPlaceholder(PpPlaceholderType type, string name, float left, float top, float width, float height)
        {
            var shape = new Shape(this, MsoShapeType.msoPlaceholder) { Name = name, AutoShapeType = MsoAutoShapeType.msoShapeRectangle, Left = left, Top = top, Width = width, Height = height };
            shape.Fill.Visible = MsoTriState.msoFalse;
            shape.Line.Visible = MsoTriState.msoFalse;
            shape.InitPlaceholder(type, name);
            return Insert(shape);
        }
    }
}
