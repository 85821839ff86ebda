// Stand-in for the PowerPoint object model (Microsoft.Office.Interop.PowerPoint): holds in memory what the add-in sets and reads back.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Shape
    {
        private readonly Shapes _root;
        private readonly int _id;
        private float _width;
        private float _height;
        private PlaceholderFormat _placeholderFormat;
        private Table _table;
        private TextFrame _textFrame;
        private TextFrame2 _textFrame2;

        internal Shape(Shapes root, MsoShapeType type)
        {
            _root = root;
            _id = root.NextId();
            Type = type;
            HasTextFrame = type == MsoShapeType.msoAutoShape || type == MsoShapeType.msoTextBox || type == MsoShapeType.msoPlaceholder
                ? MsoTriState.msoTrue : MsoTriState.msoFalse;
            GroupItems = new GroupShapes(this);
            Name = DefaultName(type) + " " + Id;
        }

        public Application Application => _root.Application;

        // The slide, layout or master the shape is on.
        public object Parent => _root.Parent;

        // A deleted shape fails as PowerPoint's does; the add-in tells deleted shapes by it.
        public int Id => IsDeleted ? throw new COMException("Object does not exist.") : _id;

        public string Name { get; set; }

        public string Title { get; set; } = string.Empty;

        public string AlternativeText { get; set; } = string.Empty;

        public MsoShapeType Type { get; internal set; }

        public MsoAutoShapeType AutoShapeType { get; set; } = MsoAutoShapeType.msoShapeNotPrimitive;

        public float Left { get; set; }

        public float Top { get; set; }

        // With the aspect ratio locked, PowerPoint scales the other side along.
        public float Width
        {
            get { return _width; }
            set
            {
                if (LockAspectRatio == MsoTriState.msoTrue && _width != 0)
                {
                    _height *= value / _width;
                }
                _width = value;
            }
        }

        public float Height
        {
            get { return _height; }
            set
            {
                if (LockAspectRatio == MsoTriState.msoTrue && _height != 0)
                {
                    _width *= value / _height;
                }
                _height = value;
            }
        }

        public float Rotation { get; set; }

        public MsoTriState LockAspectRatio { get; set; } = MsoTriState.msoFalse;

        public MsoTriState Visible { get; set; } = MsoTriState.msoTrue;

        public MsoTriState Connector { get; internal set; } = MsoTriState.msoFalse;

        public MsoTriState HorizontalFlip { get; internal set; } = MsoTriState.msoFalse;

        public MsoTriState VerticalFlip { get; internal set; } = MsoTriState.msoFalse;

        public MsoTriState HasTextFrame { get; internal set; }

        public MsoTriState HasTable => _table != null ? MsoTriState.msoTrue : MsoTriState.msoFalse;

        public MsoTriState HasSmartArt => SmartArt != null ? MsoTriState.msoTrue : MsoTriState.msoFalse;

        public SmartArt SmartArt { get; internal set; }

        public FillFormat Fill { get; } = new FillFormat();

        public LineFormat Line { get; } = new LineFormat();

        public ShadowFormat Shadow { get; } = new ShadowFormat();

        public GlowFormat Glow { get; } = new GlowFormat();

        public SoftEdgeFormat SoftEdge { get; } = new SoftEdgeFormat();

        public ReflectionFormat Reflection { get; } = new ReflectionFormat();

        public Adjustments Adjustments { get; } = new Adjustments();

        public ActionSettings ActionSettings { get; } = new ActionSettings();

        public Tags Tags { get; } = new Tags();

        public ConnectorFormat ConnectorFormat { get; } = new ConnectorFormat();

        public GroupShapes GroupItems { get; }

        public PlaceholderFormat PlaceholderFormat
        {
            get
            {
                if (Type != MsoShapeType.msoPlaceholder)
                {
                    throw new COMException("Shape.PlaceholderFormat : Invalid request.  This shape is not a placeholder.");
                }
                return _placeholderFormat ?? (_placeholderFormat = new PlaceholderFormat());
            }
        }

        public Table Table
        {
            get { return _table ?? throw new COMException("Shape.Table : Invalid request.  This shape does not have a table."); }
        }

        public TextFrame TextFrame => _textFrame ?? (_textFrame = new TextFrame(this, TextFrame2.Store));

        public TextFrame2 TextFrame2 => _textFrame2 ?? (_textFrame2 = new TextFrame2(this));

        public Shape ParentGroup => ParentGroupShape ?? throw new COMException("Shape.ParentGroup : Invalid request.  This shape is not part of a group.");

        public int ZOrderPosition => _root.ZOrderOf(this);

        internal Shape ParentGroupShape { get; set; }

        internal Shape TopLevelShape => ParentGroupShape?.TopLevelShape ?? this;

        internal Shapes Root => _root;

        internal bool IsDeleted { get; set; }

        public void ZOrder(MsoZOrderCmd ZOrderCmd)
        {
            // Only msoSendToBack moves the shape to the back here, and every other command brings
            // it to the front, msoBringForward and msoSendBackward included; PowerPoint moves the
            // shape one step for those two.
            _root.MoveTo(TopLevelShape, ZOrderCmd == MsoZOrderCmd.msoSendToBack);
        }

        public void Delete()
        {
            if (ParentGroupShape != null)
            {
                ParentGroupShape.GroupItems.Remove(this);
            }
            else
            {
                _root.Remove(this);
            }
            foreach (Shape item in GroupItems)
            {
                item.IsDeleted = true;
            }
            IsDeleted = true;
        }

        public void Select(MsoTriState Replace = MsoTriState.msoTrue)
        {
            Application.ActiveWindow.Selection.SelectShape(this, Replace != MsoTriState.msoFalse);
        }

        public void Copy()
        {
            // This stub copies to the in-process Application.Clipboard, not the Windows clipboard
            // as PowerPoint does, so only this stub's Paste sees the copy.
            Application.Clipboard = new List<Shape> { this };
        }

        public ShapeRange Duplicate()
        {
            Shape copy = CloneInto(_root);
            copy.Left += 10f;
            copy.Top += 10f;
            _root.Insert(copy);
            return new ShapeRange(Application, Parent, new[] { copy });
        }

        public void PickUp()
        {
            Application.PickedUpFormat = CloneInto(_root);
        }

        public void Apply()
        {
            Shape format = Application.PickedUpFormat;
            if (format != null)
            {
                // Apply here carries over only fill, line, shadow, glow, soft edge, reflection and
                // font; PowerPoint applies the whole picked-up format, 3-D effects included.
                StateCopier.Copy(format.Fill, Fill);
                StateCopier.Copy(format.Line, Line);
                StateCopier.Copy(format.Shadow, Shadow);
                StateCopier.Copy(format.Glow, Glow);
                StateCopier.Copy(format.SoftEdge, SoftEdge);
                StateCopier.Copy(format.Reflection, Reflection);
                StateCopier.Copy(format.TextFrame2.TextRange.Font, TextFrame2.TextRange.Font);
            }
        }

        internal void SetTable(Table table)
        {
            _table = table;
        }

        internal void InitPlaceholder(PpPlaceholderType type, string name)
        {
            PlaceholderFormat.Type = type;
            PlaceholderFormat.Name = name;
        }

        // A copy of this shape (with its group items, table and text) that belongs to the given shapes.
        internal Shape CloneInto(Shapes root)
        {
            var copy = new Shape(root, Type)
            {
                Name = Name,
                Title = Title,
                AlternativeText = AlternativeText,
                AutoShapeType = AutoShapeType,
                Left = Left,
                Top = Top,
                Width = Width,
                Height = Height,
                Rotation = Rotation,
                Visible = Visible,
                Connector = Connector,
                HorizontalFlip = HorizontalFlip,
                VerticalFlip = VerticalFlip,
                HasTextFrame = HasTextFrame,
            };
            StateCopier.Copy(Fill, copy.Fill);
            StateCopier.Copy(Line, copy.Line);
            StateCopier.Copy(Shadow, copy.Shadow);
            StateCopier.Copy(Glow, copy.Glow);
            StateCopier.Copy(SoftEdge, copy.SoftEdge);
            StateCopier.Copy(Reflection, copy.Reflection);
            Adjustments.CopyTo(copy.Adjustments);
            Tags.CopyTo(copy.Tags);
            if (_placeholderFormat != null)
            {
                StateCopier.Copy(_placeholderFormat, copy.PlaceholderFormat);
            }
            if (_textFrame2 != null)
            {
                _textFrame2.CopyTo(copy.TextFrame2);
            }
            if (_table != null)
            {
                copy.SetTable(_table.CloneFor(copy));
            }
            foreach (Shape item in GroupItems)
            {
                copy.GroupItems.Add(item.CloneInto(root));
            }
            return copy;
        }

        private static string DefaultName(MsoShapeType type)
        {
            switch (type)
            {
                case MsoShapeType.msoTextBox:
                    return "TextBox";
                case MsoShapeType.msoPlaceholder:
                    return "Placeholder";
                case MsoShapeType.msoTable:
                    return "Table";
                case MsoShapeType.msoGroup:
                    return "Group";
                case MsoShapeType.msoPicture:
                    return "Picture";
                case MsoShapeType.msoLine:
                    return "Straight Connector";
                default:
                    return "Shape";
            }
        }
    }
}
