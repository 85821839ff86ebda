/*
 * A column that draws each row's trend as an arrow shape. The cell text is parsed into Down, Const
 * or Up, which selects one of three fill/outline colour pairs in TrendColumnConfiguration; Down
 * and Up also set a rotation of 45 and 315 degrees. BuildSummaryText paints the arrow, and
 * ContentShape1FromSource stores a shape's edited colours into the pair for that cell's direction.
 * HasValidContent1ShapePropertyValues checks a shape against the colours and rotation its
 * direction expects. A separate pickup arrow can be created above the cell and removed again, and
 * HasPickup reports whether it exists; grouping and summaries are turned off.
 */
namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model.ColumnsInternal
{
    using System.ComponentModel;
    using Pridania.Miriro.Common;
    using Pridania.Miriro.Common.Contribution.Models;
    using Pridania.Miriro.Common.Extensions;
    using Pridania.Miriro.Common.Extensions.Ppt;
    using Pridania.Miriro.Common.Model;
    using Pridania.Miriro.Common.Model.Base;
    using Pridania.Miriro.Common.Model.Ppt;
    using Microsoft.Office.Core;
    using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
    using Table = Pridania.Miriro.Ppt.Components.TableDesigner.Model.Table;

    [ColumnImage("Components.TableDesigner.Model.ColumnsInternal.Images.trend.png")]
    [GroupingAllowed(false)]
    [DisplayName("Trend")]
    public class TrendColumn : Column
    {
        /// <summary>
        /// Holds the pickup arrow while it exists; the field is null before CreatePickupShapes and
        /// after DestroyPickupShapes.
        /// </summary>
        private Shape pickupContent1Shape;

        public TrendColumn(
            Table parent,
            float left,
            float top,
            int slideId,
            int dataSourceIndex,
            string caption,
            PridaniaPptTableLayoutColumn layout)
            : base(parent, left, top, slideId, dataSourceIndex, caption, layout)
        {
            // Freshly created columns get a 20 by 20 point content area, while deserialized
            // columns keep their stored size.
            if (this.Configuration?.HasDeserialized == false)
            {
                this.ContentHeight = 20f; 
                this.ContentWidth = 20f;

            }
        }

        public TrendColumn(
            Table parent,
            int slideId,
            int dataSourceIndex,
            string caption,
            Shape boundingShape,
            PridaniaPptTableLayoutColumn layout)
            : base(parent, slideId, dataSourceIndex, caption, boundingShape, layout)
        {
            if (this.Configuration?.HasDeserialized == false)
            {
                this.ContentHeight = 20f;
                this.ContentWidth = 20f;
            }
        }

        protected override void CreateConfiguration(System.Xml.Linq.XElement element)
        {
            this.Configuration = new TrendColumnConfiguration(this);
            this.Configuration.Deserialize(element);
        }


        /// <summary>
        /// Overrides base implementation.
        /// </summary>
        public override bool HasPickup
        {
            // Pickup is available only between CreatePickupShapes and DestroyPickupShapes.
            get { return this.PickupContent1Shape != null; }
        }

        protected Shape PickupContent1Shape
        {
            get { return this.pickupContent1Shape; }
            private set { this.pickupContent1Shape = value; }
        }

        /// <summary>
        /// Creates the shape that allows PickupValuesFromShape.
        /// </summary>
        /// <remarks>
        /// Overrides base implementation.
        /// Trend Column uses a single shape
        /// </remarks>
        protected internal override void CreatePickupShapes()
        {
            Microsoft.Office.Interop.PowerPoint.Slide slide = this.Table.Presentation.FindSlide(this.Table.dvn());
            // The right arrow has the adorner's left edge and width and is 20 points tall, placed
            // 20 points higher so that it ends at the adorner's top edge. For example, Adorner.Top
            // = 100 gives an arrow spanning 80 to 100.
            this.PickupContent1Shape = slide.Shapes.AddShape(
                MsoAutoShapeType.msoShapeRightArrow,
                this.Adorner.Left,
                this.Adorner.Top - 20,
                this.Adorner.Width,
                20);
            // The new arrow takes on the column's content style, so picking it up copies that
            // formatting.
            this.ContentShape1ToTarget(this.PickupContent1Shape);
        }

        protected internal override void DestroyPickupShapes()
        {
            this.PickupContent1Shape.SafeDelete();
            // Clearing the reference after deleting the shape makes HasPickup return false again.
            this.PickupContent1Shape = null;
        }

        public override void PickupContentShape1() {
            // This needs CreatePickupShapes to have run first; with a null pickup shape the call
            // throws.
            this.PickupContent1Shape.PickUp();
        }


        public override float DefaultWidth
        {
            // The default width is 1.5 centimetres, expressed in points.
            get { return 1.5f.CentimeterToPoints(); }
        }

        public TrendColumnConfiguration ColumnConfiguration
        {
            // A direct cast, which throws if Configuration is not a TrendColumnConfiguration.
            get { return (TrendColumnConfiguration)this.Configuration; }
        }

        public override bool SummaryAvailable => false;

        public override bool IsContentColumn => true;

        public override SameResult HasValidContent1ShapePropertyValues(CellAdorner adorner) {
            using (PridaniaFactory.GetInstance<Pridania.Miriro.Ppt.Model.PridaniaPptServiceHost>().Logger("TrendColumnFromSource", "formating"))
            {
                // The comparison needs the content shape group, so the method throws
                // ArgumentException when it is missing.
                if (adorner.ContentShapeGroup == null)
                {
                    throw new System.ArgumentException();
                }

                // Wrap
                ShapeAdorner shapeAdorner = (ShapeAdorner)(object)adorner;

                IsEqualCustomMethod compare;
                // DoHasSamePropertyValues calls this callback per property. Each block below may
                // set the result, and unmatched properties return Nothing.
                compare = (ModelProperties properties, string name, object value, object otherValue) => {
                    SamePropertyValues result = SamePropertyValues.Nothing;
                    // The direction is recomputed from the cell's bound value on every callback,
                    // with null or unrecognised text counting as Down.
                    TrendColumn.TrendDirection direction = TrendColumn.ParseDirection(shapeAdorner.Parent.DataBoundValue()?.DisplayValue);

                    // Fill
                    if (properties is Pridania.Miriro.Common.Model.Ppt.ColorFormat &&
                        properties.InstancePropertyName == "ForeColor" &&
                        properties.Parent is Pridania.Miriro.Common.Model.Ppt.FillFormat &&
                        name == ObjectExtensions.StringRgb)
                    {
                        // The fill colour must equal the configured back colour for the cell's
                        // direction; for example, an "up" cell with fill RGB equal to UpBackColor
                        // gives Same.
                        switch (direction)
                        {
                            case TrendColumn.TrendDirection.Down:
                                result = ObjectExtensions.SafeToInt32(value) == this.ColumnConfiguration.DownBackColor ?
                                    SamePropertyValues.Same :
                                    SamePropertyValues.Different;
                                break;

                            case TrendColumn.TrendDirection.Const:
                                result = ObjectExtensions.SafeToInt32(value) == this.ColumnConfiguration.ConstBackColor ?
                                    SamePropertyValues.Same :
                                    SamePropertyValues.Different;
                                break;

                            case TrendColumn.TrendDirection.Up:
                                result = ObjectExtensions.SafeToInt32(value) == this.ColumnConfiguration.UpBackColor ?
                                    SamePropertyValues.Same :
                                    SamePropertyValues.Different;
                                break;

                            default:
                                // ParseDirection returns only the three declared directions, so
                                // these default branches cannot be reached with its output.
                                throw new System.IndexOutOfRangeException();
                        }
                    }

                    // Line
                    if (properties is Pridania.Miriro.Common.Model.Ppt.ColorFormat &&
                        properties.InstancePropertyName == "ForeColor" &&
                        properties.Parent is Pridania.Miriro.Common.Model.Ppt.LineFormat &&
                        name == ObjectExtensions.StringRgb)
                    {
                        // The outline colour is checked the same way as the fill, against the
                        // direction's outline colour.
                        switch (direction)
                        {
                            case TrendColumn.TrendDirection.Down:
                                result = ObjectExtensions.SafeToInt32(value) == this.ColumnConfiguration.DownOutlineColor ?
                                    SamePropertyValues.Same :
                                    SamePropertyValues.Different;
                                break;

                            case TrendColumn.TrendDirection.Const:
                                result = ObjectExtensions.SafeToInt32(value) == this.ColumnConfiguration.ConstOutlineColor ?
                                    SamePropertyValues.Same :
                                    SamePropertyValues.Different;
                                break;

                            case TrendColumn.TrendDirection.Up:
                                result = ObjectExtensions.SafeToInt32(value) == this.ColumnConfiguration.UpOutlineColor ?
                                    SamePropertyValues.Same :
                                    SamePropertyValues.Different;
                                break;

                            default:
                                throw new System.IndexOutOfRangeException();
                        }
                    }

                    // Rotation only for shape
                    if (properties is Pridania.Miriro.Common.Model.Ppt.Shape &&
                        name == "Rotation")
                    {
                        // The expected rotation is 45 for Down, 0 for Const and 315 for Up;
                        // SafeToInt32 converts the value before comparison.
                        switch (direction)
                        {
                            case TrendColumn.TrendDirection.Down:
                                result = ObjectExtensions.SafeToInt32(value) == 45 ?
                                    SamePropertyValues.Same :
                                    SamePropertyValues.Different;
                                break;

                            case TrendColumn.TrendDirection.Const:
                                result = ObjectExtensions.SafeToInt32(value) == 0 ?
                                    SamePropertyValues.Same :
                                    SamePropertyValues.Different;
                                break;

                            case TrendColumn.TrendDirection.Up:
                                result = ObjectExtensions.SafeToInt32(value) == 315 ?
                                    SamePropertyValues.Same :
                                    SamePropertyValues.Different;
                                break;

                            default:
                                throw new System.IndexOutOfRangeException();
                        }
                    }

                    // Adjustment not used
                    if (properties is Pridania.Miriro.Common.Model.Ppt.Adjustments && name == "Item")
                    {
                        // Adjustment items are always reported as Same, so differing arrow
                        // proportions never make a shape count as different.
                        result = SamePropertyValues.Same;
                    }

                    return result;
                };

                return this.Layout.ContentStyle1.DoHasSamePropertyValues(shapeAdorner.ContentShapeGroup, PridaniaPptTableLayoutElementStyle.PropertiesString, compare);
            }
        }


        public override void ContentShape1ToTarget(CellAdorner adorner)
        {
            base.ContentShape1ToTarget(adorner);
        }

        public override void ContentShape1FromSource(CellAdorner adorner)
        {
            using (PridaniaFactory.GetInstance<Pridania.Miriro.Ppt.Model.PridaniaPptServiceHost>().Logger("TrendColumnFromSource", "formating"))
            {
                // Only the colour pair for this cell's direction is overwritten. For example, a
                // cell reading "u" stores the shape's fill and line colours into UpBackColor and
                // UpOutlineColor and leaves the other pairs untouched.
                switch (TrendColumn.ParseDirection(((ShapeAdorner)adorner).Parent.DataBoundValue()?.DisplayValue))
                {
                    case TrendColumn.TrendDirection.Down:
                        this.ColumnConfiguration.DownBackColor = adorner.ContentShapeGroup.Fill.ForeColor.RGB;
                        this.ColumnConfiguration.DownOutlineColor = adorner.ContentShapeGroup.Line.ForeColor.RGB;
                        break;

                    case TrendColumn.TrendDirection.Const:
                        this.ColumnConfiguration.ConstBackColor = adorner.ContentShapeGroup.Fill.ForeColor.RGB;
                        this.ColumnConfiguration.ConstOutlineColor = adorner.ContentShapeGroup.Line.ForeColor.RGB;
                        break;

                    case TrendColumn.TrendDirection.Up:
                        this.ColumnConfiguration.UpBackColor = adorner.ContentShapeGroup.Fill.ForeColor.RGB;
                        this.ColumnConfiguration.UpOutlineColor = adorner.ContentShapeGroup.Line.ForeColor.RGB;
                        break;

                    default:
                        throw new System.IndexOutOfRangeException();
                }

                // The base handling runs after the direction-specific colours have been stored.
                base.ContentShape1FromSource(adorner);
            }
        }

        internal override string BuildSummaryText(Shape shape, DataItem item)
        {
            string text = null;
            // A null item passes null to ParseDirection, which yields Down.
            switch (TrendColumn.ParseDirection(item?.DisplayValue))
            {
                case TrendColumn.TrendDirection.Up:
                    text = "Up";
                    // Up is drawn rotated to 315 degrees and Down to 45; the Const branch does not
                    // set rotation here.
                    shape.Rotation = 315f;
                    shape.Fill.ForeColor.RGB = this.ColumnConfiguration.UpBackColor;
                    shape.Line.ForeColor.RGB = this.ColumnConfiguration.UpOutlineColor;
                    break;

                case TrendColumn.TrendDirection.Const:
                    text = "Const";
                    shape.Fill.ForeColor.RGB = this.ColumnConfiguration.ConstBackColor;
                    shape.Line.ForeColor.RGB = this.ColumnConfiguration.ConstOutlineColor;
                    break;

                case TrendColumn.TrendDirection.Down:
                    text = "Down";
                    shape.Rotation = 45f;
                    shape.Fill.ForeColor.RGB = this.ColumnConfiguration.DownBackColor;
                    shape.Line.ForeColor.RGB = this.ColumnConfiguration.DownOutlineColor;
                    break;

                default:
                    throw new System.IndexOutOfRangeException();
            }
            return text;
        }

        /// <summary>
        /// Tries to distinguish supplied display value to Up, Down or Const.
        /// </summary>
        /// <param name="value">Supplied displayvalue</param>
        /// <returns>Up, Down or Const</returns>
        internal static TrendColumn.TrendDirection ParseDirection(string value)
        {
            // Down is the fallback, so null, blank and unrecognised text all count as Down.
            TrendColumn.TrendDirection result = TrendDirection.Down;
            // The text is trimmed and lowercased before matching, so " UP " matches "up", "N"
            // gives Const, and "x" stays Down.
            switch (value != null && value.ToString().Trim().Length > 0 ? value.ToString().ToLower().Trim() : "")
            {
                case "const":
                case "constant":
                case "c":
                case "n":
                    result = TrendDirection.Const;
                    break;

                case "up":
                case "u":
                case "p":
                    result = TrendDirection.Up;
                    break;

                default:
                    break;
            }
            return result;
        }

        /// <summary>
        /// Declaration order is Down, Const, Up.
        /// </summary>
        internal enum TrendDirection
        {
            Down,
            Const,
            Up
        }
    }
}
