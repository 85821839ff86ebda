/*
 * Keeps a checkbox column's two font colours as named entries in the inherited Properties store.
 * The constructor seeds them with defaults, and they are written to and read from child XML
 * elements as invariant-culture strings, next to the base configuration's own data.
 */
namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model.ColumnsInternal
{
    using Pridania.Miriro.Common.Extensions;
    using System.ComponentModel;
    using System.Drawing;
    using System.Xml.Linq;

    public class CheckBoxColumnConfiguration : ColumnConfiguration
    {
        public CheckBoxColumnConfiguration(Column column)
            : base(column)
        {
            this.Properties.Add("RedFontColor", Color.Red.ToOle());
            this.Properties.Add("GreenFontColor", Color.FromArgb(0, 176, 80).ToOle());
        }

        /// <summary>
        /// Hidden from property grids; CheckBoxColumn sets these colours by reading them off a
        /// shape.
        /// </summary>
        [Browsable(false)]
        public int RedFontColor
        {
            get => this.PropertyGet<int>("RedFontColor");
            set => this.PropertySet(value, "RedFontColor");
        }

        [Browsable(false)]
        public int GreenFontColor
        {
            get => this.PropertyGet<int>("GreenFontColor");
            set => this.PropertySet(value, "GreenFontColor");
        }

        public override XElement Serialize()
        {
            // The element names added here must match the names Deserialize reads.
            var Element = this.SerializeInternal();
            Element.Add(new XElement("RedFontColor", RedFontColor.ToInvariantString()));
            Element.Add(new XElement("GreenFontColor", GreenFontColor.ToInvariantString()));
            return Element;
        }

        public override void Deserialize(XElement element)
        {
            this.DeserializeInternal(element);
            // With a null element only the base step runs, the colours keep their defaults, and
            // HasDeserialized is left unchanged.
            if (element != null)
            {
                // The current value is passed as the fallback for FromInvariantString, so a
                // missing element keeps the constructor default.
                this.PropertyDirectSet(element.FromInvariantString("RedFontColor", this.RedFontColor), "RedFontColor");
                this.PropertyDirectSet(element.FromInvariantString("GreenFontColor", this.GreenFontColor), "GreenFontColor");
                this.HasDeserialized = true;
            }
        }
    }
}
