using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Pridania.Miriro.Common.Model.Base
{
    /// <summary>
    /// Converts models to and from XML elements.
    /// </summary>
    public static class ModelPropertiesSerializationExtensions
    {
        /// <summary>
        /// An XmlSerializer built with an XmlRootAttribute is not cached by the framework, so one
        /// is kept here for each pair of type and element name.
        /// </summary>
        private static readonly ConcurrentDictionary<Tuple<Type, string>, XmlSerializer> Serializers = new ConcurrentDictionary<Tuple<Type, string>, XmlSerializer>();

        /// <summary>
        /// Writes each property value of the model as a child element of <paramref name="target"/>; model values are written nested.
        /// </summary>
        public static void Serialize<T>(T model, XElement target) where T : ModelProperties
        {
            // Each property becomes one element named after its key, in the order the model
            // returns them.
            foreach (var property in model.PropertiesArray())
            {
                var element = new XElement(property.Key);
                // A nested model is written as child elements of its own element, not as a single
                // text value.
                if (property.Value is ModelProperties child)
                    Serialize(child, element);
                else if (property.Value != null)
                    element.Value = Convert.ToString(property.Value, CultureInfo.InvariantCulture);
                // A null value still adds an element, which stays empty.
                target.Add(element);
            }
        }

        /// <summary>
        /// Reads an object of type <typeparamref name="T"/> from its XML form.
        /// </summary>
        public static T Deserialize<T>(this XElement element)
        {
            using (var reader = element.CreateReader())
            {
                // The root name comes from the element itself, so an element of any name reads
                // into T.
                return (T)Serializers.GetOrAdd(Tuple.Create(typeof(T), element.Name.LocalName), key => new XmlSerializer(key.Item1, new XmlRootAttribute(key.Item2))).Deserialize(reader);
            }
        }
    }
}
