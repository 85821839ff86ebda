/*
 * Keeps a back, font and outline color for each of five statuses (red, amber, green, complete and
 * unknown), plus the ShowCharacter switch, and turns them into XML and back. Colors live in the
 * shared Properties dictionary as OLE color integers, while ShowCharacter lives on the RagColumn
 * itself. Setting a color or ShowCharacter through its property notifies listeners only on a real
 * change; Deserialize writes values directly and raises no events.
 */
namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model.ColumnsInternal
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Xml.Linq;
    using Pridania.Miriro.Common.Extensions;

    /// <summary>
    /// Colors of the RAG marker for each status, and whether it shows the status character.
    /// </summary>
    public class RagColumnConfiguration : ColumnConfiguration
    {
        public RagColumnConfiguration(RagColumn column)
            : base(column)
        {
            // Adds the fifteen color defaults after the base constructor has seeded ShowSeperator;
            // Dictionary.Add throws on a repeated key, and no name here clashes with that one.
            // ToOle packs a color as blue << 16 | green << 8 | red, so Color.Red gives 255 and
            // white gives 16777215.
            this.Properties.Add("RedBackColor", ColorTranslator.ToOle(Color.Red));
            this.Properties.Add("RedFontColor", ColorTranslator.ToOle(Color.White));
            this.Properties.Add("RedOutlineColor", ColorTranslator.ToOle(Color.Red));
            // With red 255, green 192 and blue 0 the packed value is 192 * 256 + 255 = 49407.
            this.Properties.Add("AmberBackColor", ColorTranslator.ToOle(Color.FromArgb(255, 192, 0)));
            this.Properties.Add("AmberFontColor", ColorTranslator.ToOle(Color.Black));
            this.Properties.Add("AmberOutlineColor", ColorTranslator.ToOle(Color.FromArgb(255, 192, 0)));
            this.Properties.Add("GreenBackColor", ColorTranslator.ToOle(Color.FromArgb(0, 176, 80)));
            this.Properties.Add("GreenFontColor", ColorTranslator.ToOle(Color.White));
            this.Properties.Add("GreenOutlineColor", ColorTranslator.ToOle(Color.FromArgb(0, 176, 80)));
            this.Properties.Add("CompleteBackColor", ColorTranslator.ToOle(Color.FromArgb(0, 112, 192)));
            this.Properties.Add("CompleteFontColor", ColorTranslator.ToOle(Color.White));
            this.Properties.Add("CompleteOutlineColor", ColorTranslator.ToOle(Color.FromArgb(0, 112, 192)));
            // Each status uses one color for back and outline, and a black or white font.
            this.Properties.Add("UnknownBackColor", ColorTranslator.ToOle(Color.FromArgb(191, 191, 191)));
            this.Properties.Add("UnknownFontColor", ColorTranslator.ToOle(Color.Black));
            this.Properties.Add("UnknownOutlineColor", ColorTranslator.ToOle(Color.FromArgb(191, 191, 191)));
        }

        /// <summary>
        /// Hidden from property grids. Like every color below, it reads through PropertyGet and
        /// writes through PropertySet, which stores the value, raises PropertyChanged and tells the
        /// table's columns only when the new value differs.
        /// </summary>
        [Browsable(false)]
        public int RedBackColor
        {
            // A key missing from Properties would read as 0, but the constructor fills all
            // fifteen.
            get => this.PropertyGet<int>("RedBackColor");
            // Writing the value it already has does nothing, because PropertySet compares with
            // Equals first.
            set => this.PropertySet(value, "RedBackColor");
        }

        [Browsable(false)]
        public int RedFontColor
        {
            get => this.PropertyGet<int>("RedFontColor");
            set => this.PropertySet(value, "RedFontColor");
        }

        [Browsable(false)]
        public int RedOutlineColor
        {
            get => this.PropertyGet<int>("RedOutlineColor");
            set => this.PropertySet(value, "RedOutlineColor");
        }

        [Browsable(false)]
        public int AmberBackColor
        {
            get => this.PropertyGet<int>("AmberBackColor");
            set => this.PropertySet(value, "AmberBackColor");
        }

        [Browsable(false)]
        public int AmberFontColor
        {
            get => this.PropertyGet<int>("AmberFontColor");
            set => this.PropertySet(value, "AmberFontColor");
        }

        [Browsable(false)]
        public int AmberOutlineColor
        {
            get => this.PropertyGet<int>("AmberOutlineColor");
            set => this.PropertySet(value, "AmberOutlineColor");
        }

        /// <summary>
        /// Key strings repeat the property names, and getter, setter, Serialize and Deserialize
        /// must all use the same string for a color to round-trip.
        /// </summary>
        [Browsable(false)]
        public int GreenBackColor
        {
            get => this.PropertyGet<int>("GreenBackColor");
            set => this.PropertySet(value, "GreenBackColor");
        }

        [Browsable(false)]
        public int GreenFontColor
        {
            get => this.PropertyGet<int>("GreenFontColor");
            set => this.PropertySet(value, "GreenFontColor");
        }

        [Browsable(false)]
        public int GreenOutlineColor
        {
            get => this.PropertyGet<int>("GreenOutlineColor");
            set => this.PropertySet(value, "GreenOutlineColor");
        }

        /// <summary>
        /// Values stay ints end to end: Serialize writes them as numbers and Deserialize parses
        /// them back, with no Color conversion.
        /// </summary>
        [Browsable(false)]
        public int CompleteBackColor
        {
            get => this.PropertyGet<int>("CompleteBackColor");
            set => this.PropertySet(value, "CompleteBackColor");
        }

        [Browsable(false)]
        public int CompleteFontColor
        {
            get => this.PropertyGet<int>("CompleteFontColor");
            set => this.PropertySet(value, "CompleteFontColor");
        }

        [Browsable(false)]
        public int CompleteOutlineColor
        {
            get => this.PropertyGet<int>("CompleteOutlineColor");
            set => this.PropertySet(value, "CompleteOutlineColor");
        }

        [Browsable(false)]
        public int UnknownBackColor
        {
            get => this.PropertyGet<int>("UnknownBackColor");
            set => this.PropertySet(value, "UnknownBackColor");
        }

        [Browsable(false)]
        public int UnknownFontColor
        {
            get => this.PropertyGet<int>("UnknownFontColor");
            set => this.PropertySet(value, "UnknownFontColor");
        }

        [Browsable(false)]
        public int UnknownOutlineColor
        {
            get => this.PropertyGet<int>("UnknownOutlineColor");
            set => this.PropertySet(value, "UnknownOutlineColor");
        }

        /// <summary>
        /// Shows the status character (R, A, G, C, ?) in the marker.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowCharacter
        {
            // ShowCharacter is kept on the column, not in Properties, so the cell adorners read it
            // from there.
            get => ((RagColumn)this.Column).ShowCharacter;
            set
            {
                // Raises the same two notifications PropertySet would, since this value bypasses
                // the dictionary.
                if (value != ((RagColumn)this.Column).ShowCharacter)
                {
                    ((RagColumn)this.Column).ShowCharacter = value;
                    this.OnPropertyChanged();
                    this.Column.Table.Columns.RaiseCustomConfigurationPropertyChanged(this.Column, nameof(ShowCharacter));
                }
            }
        }

        public override XElement Serialize()
        {
            // Starts from the shared element named after this type, RagColumnConfiguration, which
            // holds ShowSeperator.
            var element = this.SerializeInternal();
            // Each color is written through ToInvariantString, as one child element per property
            // name.
            element.Add(new XElement("RedBackColor", this.RedBackColor.ToInvariantString()));
            element.Add(new XElement("RedFontColor", this.RedFontColor.ToInvariantString()));
            element.Add(new XElement("RedOutlineColor", this.RedOutlineColor.ToInvariantString()));
            element.Add(new XElement("AmberBackColor", this.AmberBackColor.ToInvariantString()));
            element.Add(new XElement("AmberFontColor", this.AmberFontColor.ToInvariantString()));
            element.Add(new XElement("AmberOutlineColor", this.AmberOutlineColor.ToInvariantString()));
            element.Add(new XElement("GreenBackColor", this.GreenBackColor.ToInvariantString()));
            element.Add(new XElement("GreenFontColor", this.GreenFontColor.ToInvariantString()));
            element.Add(new XElement("GreenOutlineColor", this.GreenOutlineColor.ToInvariantString()));
            element.Add(new XElement("CompleteBackColor", this.CompleteBackColor.ToInvariantString()));
            element.Add(new XElement("CompleteFontColor", this.CompleteFontColor.ToInvariantString()));
            element.Add(new XElement("CompleteOutlineColor", this.CompleteOutlineColor.ToInvariantString()));
            element.Add(new XElement("UnknownBackColor", this.UnknownBackColor.ToInvariantString()));
            element.Add(new XElement("UnknownFontColor", this.UnknownFontColor.ToInvariantString()));
            element.Add(new XElement("UnknownOutlineColor", this.UnknownOutlineColor.ToInvariantString()));
            // bool.ToString writes "True" or "False", which bool.TryParse reads back.
            element.Add(new XElement(nameof(ShowCharacter), this.ShowCharacter.ToString()));
            return element;
        }

        public override void Deserialize(XElement element)
        {
            // A null element is passed on too; the shared part and everything below skip it,
            // leaving the defaults and HasDeserialized false.
            this.DeserializeInternal(element);
            if (element != null)
            {
                // Each color passes its current value as the fallback and is written with
                // PropertyDirectSet, so reading raises no PropertyChanged or column events.
                this.PropertyDirectSet(Int32Extensions.FromInvariantString(element, "RedBackColor", this.RedBackColor), "RedBackColor");
                this.PropertyDirectSet(Int32Extensions.FromInvariantString(element, "RedFontColor", this.RedFontColor), "RedFontColor");
                this.PropertyDirectSet(Int32Extensions.FromInvariantString(element, "RedOutlineColor", this.RedOutlineColor), "RedOutlineColor");
                this.PropertyDirectSet(Int32Extensions.FromInvariantString(element, "AmberBackColor", this.AmberBackColor), "AmberBackColor");
                this.PropertyDirectSet(Int32Extensions.FromInvariantString(element, "AmberFontColor", this.AmberFontColor), "AmberFontColor");
                this.PropertyDirectSet(Int32Extensions.FromInvariantString(element, "AmberOutlineColor", this.AmberOutlineColor), "AmberOutlineColor");
                this.PropertyDirectSet(Int32Extensions.FromInvariantString(element, "GreenBackColor", this.GreenBackColor), "GreenBackColor");
                this.PropertyDirectSet(Int32Extensions.FromInvariantString(element, "GreenFontColor", this.GreenFontColor), "GreenFontColor");
                this.PropertyDirectSet(Int32Extensions.FromInvariantString(element, "GreenOutlineColor", this.GreenOutlineColor), "GreenOutlineColor");
                this.PropertyDirectSet(Int32Extensions.FromInvariantString(element, "CompleteBackColor", this.CompleteBackColor), "CompleteBackColor");
                this.PropertyDirectSet(Int32Extensions.FromInvariantString(element, "CompleteFontColor", this.CompleteFontColor), "CompleteFontColor");
                this.PropertyDirectSet(Int32Extensions.FromInvariantString(element, "CompleteOutlineColor", this.CompleteOutlineColor), "CompleteOutlineColor");
                this.PropertyDirectSet(Int32Extensions.FromInvariantString(element, "UnknownBackColor", this.UnknownBackColor), "UnknownBackColor");
                this.PropertyDirectSet(Int32Extensions.FromInvariantString(element, "UnknownFontColor", this.UnknownFontColor), "UnknownFontColor");
                this.PropertyDirectSet(Int32Extensions.FromInvariantString(element, "UnknownOutlineColor", this.UnknownOutlineColor), "UnknownOutlineColor");
                // An absent or unparsable flag leaves ShowCharacter as it is; the column field is
                // set directly, skipping the property's notifications.
                if (bool.TryParse(element.Element(nameof(ShowCharacter))?.Value, out var showCharacter))
                {
                    ((RagColumn)this.Column).ShowCharacter = showCharacter;
                }
                // Set for any non-null element, even one without a single known child, unlike the
                // harvey ball configuration, which requires Format.
                this.HasDeserialized = true;
            }
        }
    }
}
