/*
 * Colour command base for the palette buttons: each instance holds one fixed colour, draws a
 * cached swatch icon for it and, when checked, applies that colour to the shapes of the active
 * PowerPoint selection. Checking a command first clears the checked state of the commands of its
 * type through the ColorsDocument palette group, then opens a new undo entry, then walks the
 * selection. The selection is expanded into single shapes (selected table cells, group members,
 * selected child shapes, or the shape itself). Each of these is handed to ApplyColorImpl, which
 * the fill, font and outline subclasses implement.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Common.Model.Commands;
using Pridania.Miriro.Common.Model.Data;
using Pridania.Miriro.Common.Utils;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using ApplicationExtensions = Pridania.Miriro.Common.Extensions.Ppt.ApplicationExtensions;

namespace Pridania.Miriro.Common.Model.Colors.Commands
{
    public abstract class CommandColorBase : CommandOnOff
    {
        /// <summary>Start of the names of the colour command classes.</summary>
        public const string CommandTypeAppendix = "CommandColor";

        /// <summary>File ending of the colour command images.</summary>
        public const string ImageTypeAppendix = ".png";

        /// <summary>
        /// Backing state for IsChecked, set either by a user check through SetIsChecked or by
        /// NotifySelectedColorChanged without touching the presentation.
        /// </summary>
        private bool _isChecked;
        /// <summary>
        /// Created on first read of Icon and then kept; it stays valid because Color is only set in
        /// the constructor.
        /// </summary>
        private System.Drawing.Bitmap _icon;
        private Color _color;

        public enum ParentType
        {
            None,
            Slide,
            Layout,
            Master,
            Placeholders,
            Table,
            Chart,
            SmartArt,
            Group
        }

        protected override bool GetIsChecked()
        {
            return _isChecked;
        }

        protected override void SetIsChecked(bool value)
        {
            PridaniaFactory.GetInstance<ColorsDocument>().PaletteGroup.ResetIsChecked(GetType());
            PridaniaFactory.GetInstance<Application>().NewUndoEntry();
            // Because && short-circuits, unchecking (value false) never calls ApplyColor, so only
            // checking changes shapes; the palette reset and undo entry above happen in both
            // cases.
            _isChecked = value && ApplyColor();
        }

        public void NotifySelectedColorChanged(bool value)
        {
            // Changes the checked state and raises the change notification without applying
            // anything to the presentation or opening an undo entry.
            _isChecked = value;
            NotifyIsCheckedChanged();
        }

        public System.Drawing.Bitmap Icon
        {
            get
            {
                if (_icon == null)
                {
                    _icon = IconCreator.CreateColorIcon((int) this.Color.ARGB);
                }
                return _icon;
            }
        }

        public Color Color
        {
            get
            {
                return _color;
            }
            private set
            {
                _color = value;
            }
        }

        public virtual string ToolTip
        {
            get
            {
                // The transparent colour shows the annotation title; any other colour shows its
                // own tooltip passed through StripBegin with the "SonderzeichenVonPace_" prefix.
                return Color is TransparentColor ? Annotation.Title.ToString() : this.Color.ToolTip.StripBegin("SonderzeichenVonPace_");
            }
        }

        public CommandColorBase(Color color)
            : base(new Annotation(color.ToString()), string.Empty)
        {
            this.Color = color;
        }

        private bool ApplyColor()
        {
            DocumentWindow window = PridaniaFactory.GetInstance<Application>().ActiveWindow(false);

            Selection selection = window.Selection;

            var shapes = Enumerable.Empty<KeyValuePair<Shape, ParentType>>();

            // Only shape or text selections are processed; any other selection type leaves shapes
            // empty, so nothing is coloured but the method still returns true.
            if (selection.Type == PpSelectionType.ppSelectionShapes || selection.Type == PpSelectionType.ppSelectionText)
            {
                if (selection.ShapeRange.Count > 0)
                {
                    if (selection.HasChildShapeRange == false)
                    {
                        shapes = from shape in selection.ShapeRange.Cast<Shape>()
                                 from shape2 in this.GetShapes(shape)
                                 select shape2;
                    }
                    else
                    {
                        // For child shapes selected inside a group or SmartArt, every child is
                        // tagged Group if the first selected top-level shape is a group, otherwise
                        // SmartArt; only the key is used when applying.
                        shapes = selection.ChildShapeRange.OfType<Shape>().ToDictionary(a => a,
                            (Shape a) => selection.ShapeRange[1].Type == MsoShapeType.msoGroup ? ParentType.Group : ParentType.SmartArt);

                    }
                }
            }

            foreach (var shape in shapes)
            {
                ApplyColorImpl(shape.Key);
            }

            return true;
        }

        private Dictionary<Shape, ParentType> GetShapes(Shape shape)
        {
            // Only the shapes of selected cells are returned; Distinct is needed because
            // ToDictionary throws on a repeated key.
            if (shape.Type == MsoShapeType.msoTable)
            {
                return (from Row b in shape.Table.Rows
                        from Cell c in b.Cells
                        where c.Selected
                        select c.Shape
                        into d
                        select d).Distinct().ToDictionary(a => a, (Shape a) => ParentType.Table);
            }
            if (shape.Type == MsoShapeType.msoGroup)
            {
                return shape.GroupItems.Cast<Shape>().ToDictionary(a => a, a => ParentType.Group);
            }

            return new Dictionary<Shape, ParentType>() { { shape, GetParentType(shape.Parent) } };

        }

        /// <summary>
        /// A Slide parent gives Slide, a CustomLayout gives Layout, and every other parent object
        /// falls back to Master.
        /// </summary>
        private static ParentType GetParentType(object a)
        {
            if (a is Slide)
            {
                return ParentType.Slide;

            }
            if (a is CustomLayout)
            {
                return ParentType.Layout;

            }
            return ParentType.Master;
        }

        protected abstract void ApplyColorImpl(Shape shape);
    }
}
