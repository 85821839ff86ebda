using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Contribution.Models;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Common.Model;
using Pridania.Miriro.Ppt.Model;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model.ColumnsInternal
{
    /// <summary>
    /// Implements Column types.
    /// </summary>
    [DisplayName("Progressbar")]
    [ColumnImage("Components.TableDesigner.Model.ColumnsInternal.Images.progressbar.png")]
    [GroupingAllowed(false)]
    public class ProgressbarColumn : Column
    {
        #region fields

        private Microsoft.Office.Interop.PowerPoint.Shape pickupContent1Shape;

        private Microsoft.Office.Interop.PowerPoint.Shape pickupContent2Shape;

        #endregion

        #region ctor

        /// <summary>
        /// Internal ctor.
        /// Create instance from existing layout element for using external on table level.
        /// </summary>
        public ProgressbarColumn(Table parent, float left, float top, int slideId, int dataSourceIndex, string caption, PridaniaPptTableLayoutColumn layout) :
            base(parent, left, top, slideId, dataSourceIndex, caption, layout)
        {
            // Defaults are applied only when the configuration did not come from XML. "0%"
            // multiplies by 100, so 0.42 shows as "42%".
            if (Configuration?.HasDeserialized == false)
            {
                ContentWidthFlexible = true;
                ContentHeight = 15f;
                ContentWidth = 70f;
                _format = "0%";
            }
        }

        /// <summary>
        /// Internal ctor.
        /// Create instance from existing bounding shape.
        /// </summary>
        public ProgressbarColumn(Table parent, int slideId, int dataSourceIndex, string caption, Microsoft.Office.Interop.PowerPoint.Shape boundingShape, PridaniaPptTableLayoutColumn layout) :
            base(parent, slideId, dataSourceIndex, caption, boundingShape, layout)
        {
            if (Configuration?.HasDeserialized == false)
            {
                ContentWidthFlexible = true;
                ContentHeight = 15f;
                ContentWidth = 70f;
                _format = "0%";
            }
        }

        #endregion

        #region private method

        /// <summary>
        /// Creates configuration from xml element.
        /// </summary>
        protected override void CreateConfiguration(XElement element)
        {
            Configuration = new ProgressbarColumnConfiguration(this);
            Configuration.Deserialize(element);
        }

        #endregion

        #region Overridden

        /// <summary>
        /// Gets value which indicate if there is any Pickup.
        /// </summary>
        public override bool HasPickup
        {
            // Pickup needs both shapes, so the bar and its background are always picked up as a
            // pair.
            get { return PickupContent1Shape != null && PickupContent2Shape != null; }
        }

        /// <summary>
        /// Gets shape that servers as pickup.
        /// </summary>
        public Microsoft.Office.Interop.PowerPoint.Shape PickupContent1Shape
        {
            get { return pickupContent1Shape; }
            private set { pickupContent1Shape = value; }
        }

        /// <summary>
        /// Gets shape that servers as pickup.
        /// </summary>
        public Microsoft.Office.Interop.PowerPoint.Shape PickupContent2Shape
        {
            get { return pickupContent2Shape; }
            private set { pickupContent2Shape = value; }
        }

        /// <summary>
        /// Create pickup shape to same slide where target exists.
        /// </summary>
        protected internal override void CreatePickupShapes()
        {
            var slide = Table.Presentation.FindSlide(Table.SlideId);

            // The bar never exceeds the cell. For example, ContentWidth 70 in a cell 50 wide gives
            // a width of 50.
            float width = Math.Min(ContentWidth, Adorner.Width);

            // Both shapes are placed at the same spot, 20 points above the adorner, so they sit
            // outside the cell area.
            PickupContent1Shape = slide.Shapes.AddShape(Microsoft.Office.Core.MsoAutoShapeType.msoShapeRectangle, Adorner.Left, Adorner.Top - 20, width, ContentHeight);
            ContentShape1ToTarget(PickupContent1Shape);

            PickupContent2Shape = slide.Shapes.AddShape(Microsoft.Office.Core.MsoAutoShapeType.msoShapeRectangle, Adorner.Left, Adorner.Top - 20, width, ContentHeight);
            ContentShape2ToTarget(PickupContent2Shape);

        }

        /// <summary>
        /// Destroys pickup shape created by method <see cref="CreatePickupShapes"/>.
        /// Don't forget to set to null after delete.
        /// </summary>
        protected internal override void DestroyPickupShapes()
        {
            // Shapes are removed in reverse order of creation and nulled, so HasPickup reports
            // false afterwards.
            PickupContent2Shape.SafeDelete();
            PickupContent2Shape = null;

            PickupContent1Shape.SafeDelete();
            PickupContent1Shape = null;
        }

        /// <summary>
        /// Do Pickup from pickupContent1Shape (if exists) for next applied to target instances.
        /// </summary>
        public override void PickupContentShape1()
        {
            PickupContent1Shape.PickUp();
        }

        /// <summary>
        /// Do Pickup from pickupContent2Shape (if exists) for next applied to target instances.
        /// </summary>
        public override void PickupContentShape2()
        {
            PickupContent2Shape.PickUp();
        }

        /// <summary>
        /// Gets value which indicate if content column is able to display summary.
        /// </summary>
        public override bool SummaryAvailable
        {
            // Progress bars never show a summary, whatever the format.
            get { return false; }
        }

        /// <summary>
        /// Gets value which indicate that column is content column.
        /// </summary>
        public override bool IsContentColumn
        {
            get { return true; }
        }

        internal override string BuildSummaryText(Microsoft.Office.Interop.PowerPoint.Shape shape, DataItem sourceValue)
        {
            // Unlike NumberColumn, a value that fails conversion while a Format is set yields an
            // empty string, not DisplayValue. Only a blank Format returns DisplayValue.
            string result = string.Empty;
            try
            {
                if (!String.IsNullOrWhiteSpace(Format))
                {
                    double formatNumber = sourceValue.TryGetConvertedValue<double>(out bool success);
                    if (success)
                    {
                        result = formatNumber.ToString(Format, CultureInfo.CurrentCulture);
                    }
                }
                else
                {
                    result = sourceValue.DisplayValue;
                }
            }
            catch
            {
                result = sourceValue.DisplayValue;
            }

            return result;
        }

        #endregion
    }
}
