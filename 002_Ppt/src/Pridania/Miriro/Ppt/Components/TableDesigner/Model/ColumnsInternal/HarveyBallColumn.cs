/*
 * Defines the harvey ball column type. Unless saved settings were read, it seeds a 15 by 15
 * content size and a percent format. It builds its HarveyBallColumnConfiguration from layout XML.
 * It also creates and removes two pickup ovals whose formatting can be picked up for a ball's
 * circle and filling.
 */
using Pridania.Miriro.Common.Contribution.Models;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Common.Model;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Xml.Linq;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model.ColumnsInternal
{
    /// <summary>
    /// Column that shows a share (0 to 1) as a harvey ball: a circle filled by a quarter wheel.
    /// </summary>
    [DisplayName("Quarterwheel")]
    [ColumnImage("Components.TableDesigner.Model.ColumnsInternal.Images.harveyball.png")]
    [GroupingAllowed(false)]
    public class HarveyBallColumn : Column
    {
        public HarveyBallColumn(Table parent, float left, float top, int slideId, int dataSourceIndex, string caption, PridaniaPptTableLayoutColumn layout) :
            base(parent, left, top, slideId, dataSourceIndex, caption, layout)
        {
            // Runs after the base constructor, so the defaults depend on the configuration that
            // exists by then.
            SetDefaults();
        }

        public HarveyBallColumn(Table parent, int slideId, int dataSourceIndex, string caption, Shape boundingShape, PridaniaPptTableLayoutColumn layout) :
            base(parent, slideId, dataSourceIndex, caption, boundingShape, layout)
        {
            SetDefaults();
        }

        private void SetDefaults()
        {
            // With Configuration null the lifted comparison null == false is false, so no defaults
            // are set; a configuration read from XML keeps its stored size and format.
            if (Configuration?.HasDeserialized == false)
            {
                ContentHeight = 15f;
                ContentWidth = 15f;
                // Sets the backing field directly instead of going through the Format property.
                _format = "0%";
            }
        }

        protected override void CreateConfiguration(XElement element)
        {
            Configuration = new HarveyBallColumnConfiguration(this);
            // A null or Format-less element leaves HasDeserialized false, which makes SetDefaults
            // apply the 15 by 15 size and the "0%" format.
            Configuration.Deserialize(element);
        }

        /// <summary>
        /// The circle a ball's background takes its format from.
        /// </summary>
        public Shape PickupContent1Shape { get; private set; }

        /// <summary>
        /// The quarter wheel a ball's filling takes its format from.
        /// </summary>
        public Shape PickupContent2Shape { get; private set; }

        public override bool HasPickup => PickupContent1Shape != null && PickupContent2Shape != null;

        protected internal override void CreatePickupShapes()
        {
            var slide = Table.Presentation.FindSlide(Table.SlideId);
            // Both pickup shapes sit 20 points above the column header at the content size, styled
            // by the first and second content style.
            PickupContent1Shape = slide.Shapes.AddShape(Microsoft.Office.Core.MsoAutoShapeType.msoShapeOval, Adorner.Left, Adorner.Top - 20, ContentWidth, ContentHeight);
            ContentShape1ToTarget(PickupContent1Shape);
            PickupContent2Shape = slide.Shapes.AddShape(Microsoft.Office.Core.MsoAutoShapeType.msoShapeOval, Adorner.Left, Adorner.Top - 20, ContentWidth, ContentHeight);
            ContentShape2ToTarget(PickupContent2Shape);
        }

        protected internal override void DestroyPickupShapes()
        {
            // Nulling both makes HasPickup false again.
            PickupContent2Shape.SafeDelete();
            PickupContent2Shape = null;
            PickupContent1Shape.SafeDelete();
            PickupContent1Shape = null;
        }

        public override void PickupContentShape1()
        {
            PickupContent1Shape.PickUp();
        }

        public override void PickupContentShape2()
        {
            PickupContent2Shape.PickUp();
        }

        public override bool SummaryAvailable => false;

        public override bool IsContentColumn => true;

        internal override string BuildSummaryText(Shape shape, DataItem sourceValue)
        {
            var value = sourceValue.TryGetConvertedValue<double>(out bool success);
            // With a number and a non-blank format the value is formatted in the current culture,
            // so 0.42 with "0%" gives "42%" in en-US; otherwise the source's display text is used.
            return success && !String.IsNullOrWhiteSpace(Format) ? value.ToString(Format, CultureInfo.CurrentCulture) : sourceValue.DisplayValue;
        }
    }
}
