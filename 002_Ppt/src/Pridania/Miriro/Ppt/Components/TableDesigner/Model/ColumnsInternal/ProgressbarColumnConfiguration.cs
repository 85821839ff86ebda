/*
 * Holds a progress bar column's number format and content size, and writes them to and reads them
 * from XML. Serialize adds Format, ContentWidth and ContentHeight to the element built by
 * SerializeInternal. Deserialize reads them back only when a Format child is present.
 * FromDesignDeserialize copies them from a design element.
 */
using System.Xml.Linq;
using Pridania.Miriro.Common.Extensions;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model.ColumnsInternal {
    public class ProgressbarColumnConfiguration : ColumnConfiguration {
        public ProgressbarColumnConfiguration(Column column) : base(column) {
            FromDesignDeserializationRequired = true;
        }

        [System.ComponentModel.DefaultValue("0\"%\"")]
        public string Format {
            get { return Column.Format; }
            set { 
                if(value != Column.Format) {
                    Column.Format = value;

                    // The value is checked again after assignment, so the change event fires only
                    // if the column actually kept the value.
                    if (value == Column.Format) {
                        OnPropertyChanged("Format");
                    }
                }
            } 
        }

        private new ProgressbarColumn Column => (ProgressbarColumn)base.Column;

        public override XElement Serialize() {
            var e = SerializeInternal();

            e.Add(new XElement("Format", Format));
            e.Add(new XElement("ContentWidth", this.Column.ContentWidth.ToInvariantString()));
            e.Add(new XElement("ContentHeight", this.Column.ContentHeight.ToInvariantString()));
            return e;
        }

        public override void Deserialize(XElement element) {
            DeserializeInternal(element);
            // With no Format child, only the base fields are read, and HasDeserialized keeps its
            // previous value.
            if(element?.Element("Format") != null) {
                Format = element.Element("Format").Value;
                // A missing size entry falls back to 20.
                Column.ContentWidth = element.FromInvariantString("ContentWidth", 20f);
                Column.ContentHeight = element.FromInvariantString("ContentHeight", 20f);

                HasDeserialized = true;
            }
        }

        public override void FromDesignDeserialize(XElement element) {
            // This needs a Format child: element.Element returns null without one, and reading
            // Value then throws.
            Format = element.Element("Format").Value;
            Column.ContentWidth = element.FromInvariantString("ContentWidth", Column.ContentWidth);
            Column.ContentHeight = element.FromInvariantString("ContentHeight", Column.ContentHeight);
        }
    }


}
