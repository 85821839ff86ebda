/*
 * Stores a harvey ball column's number format and content size as XML and reads them back. It does
 * this for the saved layout and, because it flags itself as needing it, for a design's
 * configuration.
 */
using System.Xml.Linq;
using Pridania.Miriro.Common.Extensions;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model.ColumnsInternal
{
    public class HarveyBallColumnConfiguration : ColumnConfiguration
    {
        public HarveyBallColumnConfiguration(Column column) : base(column)
        {
            FromDesignDeserializationRequired = true;
        }

        [System.ComponentModel.DefaultValue("0%")]
        public string Format
        {
            get { return Column.Format; }
            set
            {
                if (value != Column.Format)
                {
                    Column.Format = value;
                    OnPropertyChanged();
                }
            }
        }

        public override XElement Serialize()
        {
            var e = SerializeInternal();
            e.Add(new XElement(_FORMAT, Format));
            e.Add(new XElement("ContentWidth", Column.ContentWidth.ToInvariantString()));
            e.Add(new XElement("ContentHeight", Column.ContentHeight.ToInvariantString()));
            return e;
        }

        public override void Deserialize(XElement element)
        {
            DeserializeInternal(element);
            // Format marks saved settings: without it neither size is read and HasDeserialized
            // stays false, so the column falls back to its defaults.
            if (element?.Element(_FORMAT) != null)
            {
                Format = element.Element(_FORMAT).Value;
                // The current sizes are passed as the fallback values.
                Column.ContentWidth = element.FromInvariantString("ContentWidth", Column.ContentWidth);
                Column.ContentHeight = element.FromInvariantString("ContentHeight", Column.ContentHeight);
                HasDeserialized = true;
            }
        }

        public override void FromDesignDeserialize(XElement element)
        {
            // A design's XML is read exactly like saved settings.
            Deserialize(element);
        }
    }
}
