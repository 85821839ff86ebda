/*
 * Shows each cell's bound value as a check mark or a cross, coloured with one of two font colours
 * held in the column's configuration. BuildSummaryText picks the glyph from the cell value and
 * paints the matching colour onto the cell's shape. BoundingShapeFromSource does the reverse: it
 * reads a shape's font colour back into whichever colour slot matches that cell's value.
 * HasValidBoundingShapePropertyValues checks a shape's colour against the colour expected for its
 * cell. All three depend on CreateConfiguration having installed a CheckBoxColumnConfiguration
 * first.
 */
namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model.ColumnsInternal
{
    using Pridania.Miriro.Common;
    using Pridania.Miriro.Common.Contribution.Models;
    using Pridania.Miriro.Common.Extensions;
    using Pridania.Miriro.Common.Model;
    using Pridania.Miriro.Common.Model.Base;
    using Pridania.Miriro.Ppt.Model;
    using Microsoft.Office.Interop.PowerPoint;
    using Column = Pridania.Miriro.Ppt.Components.TableDesigner.Model.Column;
    using Table = Pridania.Miriro.Ppt.Components.TableDesigner.Model.Table;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Xml.Linq;

    [DisplayName("Checkbox")]
    [ColumnImage("Components.TableDesigner.Model.ColumnsInternal.Images.checkbox.png")]
    [GroupingAllowed(false)]
    public class CheckBoxColumn : Column
    {
        public CheckBoxColumn(
            Table parent,
            float left,
            float top,
            int slideId,
            int dataSourceIndex,
            string caption,
            PridaniaPptTableLayoutColumn layout)
            : base(parent, left, top, slideId, dataSourceIndex, caption, layout)
        {
        }

        public CheckBoxColumn(
           Table parent,
           int slideId,
           int dataSourceIndex,
           string caption,
           Shape boundingShape,
           PridaniaPptTableLayoutColumn layout)
           : base(parent, slideId, dataSourceIndex, caption, boundingShape, layout)
        {
        }

        public override float DefaultWidth
            => 1.5f.CentimeterToPoints();

        protected override void CreateConfiguration(XElement element)
        {
            // Configuration must exist before Deserialize runs, because its constructor seeds the
            // default colours that deserialization falls back to when the XML lacks them.
            this.Configuration = new CheckBoxColumnConfiguration(this);
            this.Configuration.Deserialize(element);
        }

        /// <summary>
        /// Yields null if no configuration has been created yet, and throws InvalidCastException if
        /// Configuration holds any other configuration type.
        /// </summary>
        public CheckBoxColumnConfiguration ColumnConfiguration
            => (CheckBoxColumnConfiguration)this.Configuration;

        public override SameResult HasValidBoundingShapePropertyValues(CellAdorner adorner)
        {
            using (var m = PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger("HasValidBoundingShapePropertyValues", "Column class, BoundingShape = {0}"))
            {
                // Throws when the adorner's shape has no underlying PowerPoint shape; a null
                // adorner or null BoundingShape fails here with NullReferenceException instead.
                if (adorner.BoundingShape.UnderlyingShape == null)
                    throw new ArgumentException();
                // Assumes the adorner belongs to this column type; any other adorner throws
                // InvalidCastException.
                var shape = (CheckBoxColumnCellAdorner)adorner;

                // The callback is offered each property of the shape, and it rules only on the RGB
                // of a fill's ForeColor. Every other property gets Undefined, so this callback
                // takes no position on it.
                SameResult r = this.Layout.BoundingStyle.DoHasSamePropertyValues(
                    shape.BoundingShape.UnderlyingShape,
                    "Column",
                    (x, p, o, n) => {
                        if (x is Pridania.Miriro.Common.Model.Mso.ColorFormat && x.InstancePropertyName == "ForeColor" && x.Parent is Pridania.Miriro.Common.Model.Mso.FillFormat && p == "RGB")
                        {
                            // For example, a cell whose value converts to true passes only when
                            // the value o, after SafeToInt32, equals GreenFontColor; any other
                            // colour is NotSame.
                            if (shape.Parent.DataBoundValue().Value2IncludeParent.SafeToBoolean())
                            {
                                return o.SafeToInt32() == this.ColumnConfiguration.GreenFontColor ? SamePropertyValues.Same : SamePropertyValues.NotSame;
                            }
                            else
                            {
                                return o.SafeToInt32() == this.ColumnConfiguration.RedFontColor ? SamePropertyValues.Same : SamePropertyValues.NotSame;
                            }
                        }
                        return SamePropertyValues.Undefined;
                    });

                return r;
            }
        }

        public override void BoundingShapeFromSource(CellAdorner adorner)
        {
            using (var m = PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger("BoundingShapeGenerate", "CheckBoxColumn"))
            {
                // Only the slot matching the cell's current value is overwritten. Recolouring a
                // checked cell changes GreenFontColor and leaves RedFontColor as it was.
                if (((CheckBoxColumnCellAdorner)adorner).Parent.DataBoundValue().Value2IncludeParent.SafeToBoolean())
                {
                    this.ColumnConfiguration.GreenFontColor = adorner.BoundingShape.UnderlyingShape.TextFrame2.TextRange.Font.Fill.ForeColor.RGB;
                }
                else
                {
                    this.ColumnConfiguration.RedFontColor = adorner.BoundingShape.UnderlyingShape.TextFrame2.TextRange.Font.Fill.ForeColor.RGB;
                }
                // The base handling runs after the colour has been captured into the
                // configuration.
                base.BoundingShapeFromSource(adorner);
            }
        }

        public override bool SummaryAvailable => false;

        internal override string BuildSummaryText(Shape boundingShape, DataItem item)
        {
            string text = string.Empty;
            // True values get a check mark, and any value SafeToBoolean maps to false gets a
            // cross. When boundingShape is null, only the glyph is returned and nothing is
            // recoloured.
            if (item.Value2IncludeParent.SafeToBoolean())
            {
                text = "✓";
                if (boundingShape != null)
                    boundingShape.TextFrame2.TextRange.Font.Fill.ForeColor.RGB = this.ColumnConfiguration.GreenFontColor;
            }
            else
            {
                text = "✕";
                if (boundingShape != null)
                    boundingShape.TextFrame2.TextRange.Font.Fill.ForeColor.RGB = this.ColumnConfiguration.RedFontColor;
            }

            return text;
        }
    }
}
