using System.IO;
using System.Xml.Serialization;
using Microsoft.Office.Interop.PowerPoint;

namespace Pridania.Miriro.Common.Model.Tags
{
    /// <summary>
    /// Data that the add-in keeps in one tag of a shape, stored as XML of the public properties.
    /// </summary>
    public abstract class Tag
    {
        private readonly string _tagName;

        protected Tag(string tagName)
        {
            _tagName = tagName;
        }

        public void Save(Shape shape)
        {
            using (var writer = new StringWriter())
            {
                new XmlSerializer(GetType()).Serialize(writer, this);
                shape.Tags.Add(_tagName, writer.ToString());
            }
        }

        /// <summary>
        /// Reads the tag of the shape; a shape without the tag gives a new tag.
        /// </summary>
        public static T Load<T>(Shape shape) where T : Tag, new()
        {
            var tag = new T();
            string value = shape.Tags.Item(tag._tagName);
            if (string.IsNullOrEmpty(value))
                return tag;

            using (var reader = new StringReader(value))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }
    }
}
