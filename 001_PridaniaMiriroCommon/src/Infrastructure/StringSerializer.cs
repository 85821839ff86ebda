/*
 * Converts objects to and from XML text in memory with XmlSerializer, for values stored as strings
 * rather than files.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Pridania.Miriro.Common.Infrastructure
{
    public class StringSerializer
    {
        public static string Serialize<T>(T entity)
        {
            // Uses the runtime type, so a derived object is written with all its own members. A
            // null entity throws NullReferenceException here.
            XmlSerializer serializer = new XmlSerializer(entity.GetType());
            XmlWriterSettings writersettings = new XmlWriterSettings { Indent = true };
            // StringWriter is UTF-16, so the XML declaration states utf-16.
            using (StringWriter w = new StringWriter())
            {
                using (XmlWriter xmlw = XmlWriter.Create(w, writersettings))
                {
                    serializer.Serialize(xmlw, entity);
                    return w.ToString();
                }
            }
        }

        /// <summary>
        /// Reads with typeof(T) and throws InvalidOperationException when the text is not valid XML
        /// for T.
        /// </summary>
        public static T Deserialize<T>(string tagContent)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            using (StringReader r = new StringReader(tagContent))
            {
                return (T) serializer.Deserialize(r);
            }
        }
    }
}
