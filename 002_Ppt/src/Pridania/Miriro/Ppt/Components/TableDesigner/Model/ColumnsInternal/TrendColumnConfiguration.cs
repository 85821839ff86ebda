/*
 * Keeps six trend-arrow colors, a back and an outline color for each of up, const and down, as OLE
 * color integers in the base class's Properties store. The constructor sets the defaults, and the
 * hidden typed properties read and write that store. Serialize adds one child element per color
 * after the base content, and Deserialize reads the same names back.
 */
namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model.ColumnsInternal
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Xml.Linq;
    using Pridania.Miriro.Common.Extensions;

    /// <summary>
    /// Colors of the trend arrow for each direction.
    /// </summary>
    public class TrendColumnConfiguration : ColumnConfiguration
    {
        public TrendColumnConfiguration(TrendColumn column)
            : base(column)
        {
            // ColorTranslator.ToOle turns each Color into the integer form Office interop takes.
            // Back and outline share the same default for each direction.
            this.Properties.Add("UpBackColor", ColorTranslator.ToOle(Color.FromArgb(0, 176, 80)));
            this.Properties.Add("UpOutlineColor", ColorTranslator.ToOle(Color.FromArgb(0, 176, 80)));
            this.Properties.Add("ConstBackColor", ColorTranslator.ToOle(Color.FromArgb(255, 192, 0)));
            this.Properties.Add("ConstOutlineColor", ColorTranslator.ToOle(Color.FromArgb(255, 192, 0)));
            this.Properties.Add("DownBackColor", ColorTranslator.ToOle(Color.Red));
            this.Properties.Add("DownOutlineColor", ColorTranslator.ToOle(Color.Red));
        }

        /// <summary>
        /// Browsable(false) keeps these colors out of a property grid. They change only through
        /// code and deserialization.
        /// </summary>
        [Browsable(false)]
        public int UpBackColor
        {
            get => this.PropertyGet<int>("UpBackColor");
            set => this.PropertySet(value, "UpBackColor");
        }

        [Browsable(false)]
        public int UpOutlineColor
        {
            get => this.PropertyGet<int>("UpOutlineColor");
            set => this.PropertySet(value, "UpOutlineColor");
        }

        [Browsable(false)]
        public int ConstBackColor
        {
            get => this.PropertyGet<int>("ConstBackColor");
            set => this.PropertySet(value, "ConstBackColor");
        }

        [Browsable(false)]
        public int ConstOutlineColor
        {
            get => this.PropertyGet<int>("ConstOutlineColor");
            set => this.PropertySet(value, "ConstOutlineColor");
        }

        [Browsable(false)]
        public int DownBackColor
        {
            get => this.PropertyGet<int>("DownBackColor");
            set => this.PropertySet(value, "DownBackColor");
        }

        [Browsable(false)]
        public int DownOutlineColor
        {
            get => this.PropertyGet<int>("DownOutlineColor");
            set => this.PropertySet(value, "DownOutlineColor");
        }

        /// <summary>
        /// SerializeInternal builds the element with the base configuration. The six child names
        /// here must match those read in Deserialize, or saved colors are not found.
        /// </summary>
        public override XElement Serialize()
        {
            var element = this.SerializeInternal();
            // ToInvariantString writes the integer culture-independently, so the file reads the
            // same under any locale.
            element.Add(new XElement("UpBackColor", this.UpBackColor.ToInvariantString()));
            element.Add(new XElement("UpOutlineColor", this.UpOutlineColor.ToInvariantString()));
            element.Add(new XElement("ConstBackColor", this.ConstBackColor.ToInvariantString()));
            element.Add(new XElement("ConstOutlineColor", this.ConstOutlineColor.ToInvariantString()));
            element.Add(new XElement("DownBackColor", this.DownBackColor.ToInvariantString()));
            element.Add(new XElement("DownOutlineColor", this.DownOutlineColor.ToInvariantString()));
            return element;
        }

        /// <summary>
        /// DeserializeInternal runs even for a null element. Only a non-null element updates the
        /// colors and sets HasDeserialized.
        /// </summary>
        public override void Deserialize(XElement element)
        {
            this.DeserializeInternal(element);
            if (element != null)
            {
                // Each read passes the property's current value, the constructor default unless it
                // was changed, as the fallback argument. It stores the result through
                // PropertyDirectSet, not the PropertySet that the property setters use.
                this.PropertyDirectSet(Int32Extensions.FromInvariantString(element, "UpBackColor", this.UpBackColor), "UpBackColor");
                this.PropertyDirectSet(Int32Extensions.FromInvariantString(element, "UpOutlineColor", this.UpOutlineColor), "UpOutlineColor");
                this.PropertyDirectSet(Int32Extensions.FromInvariantString(element, "ConstBackColor", this.ConstBackColor), "ConstBackColor");
                this.PropertyDirectSet(Int32Extensions.FromInvariantString(element, "ConstOutlineColor", this.ConstOutlineColor), "ConstOutlineColor");
                this.PropertyDirectSet(Int32Extensions.FromInvariantString(element, "DownBackColor", this.DownBackColor), "DownBackColor");
                this.PropertyDirectSet(Int32Extensions.FromInvariantString(element, "DownOutlineColor", this.DownOutlineColor), "DownOutlineColor");
                this.HasDeserialized = true;
            }
        }
    }
}
