/*
 * Writes a PowerPoint shape style to an XML file: a root holding the style's ID and a properties
 * element filled by the model serializer, saved to the given path and replacing any file already
 * there.
 */
using System.Xml.Linq;
using Pridania.Miriro.Common.Model.Base;

namespace Pridania.Miriro.Common.Model
{
    internal sealed class ShapeStyleExporter
    {
        internal ShapeStyleExporter(PridaniaPptShapeStyle style)
        {
            Style = style;
        }

        private PridaniaPptShapeStyle Style { get; set; }

        public void Export(string path)
        {
            XElement root = new XElement("<style-root>");
            root.Add(new XElement("<style-id>", Style.ID));
            XElement properties = new XElement("<style-properties>");
            root.Add(properties);
            ModelPropertiesSerializationExtensions.Serialize<PridaniaPptShapeStyle>(Style, properties);
            root.Save(path);
        }
    }
}
