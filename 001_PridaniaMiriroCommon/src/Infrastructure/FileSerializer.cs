/*
 * Writes one object of type T to an XML file with XmlSerializer and reads it back; LibraryLoader
 * stores every library item DTO this way.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace Pridania.Miriro.Common.Infrastructure
{
    public class FileSerializer
    {
        /// <summary>
        /// XmlWriter.Create with a path creates the file or overwrites an existing one.
        /// </summary>
        public void Serialize<T>(T entity, string filePath)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            using (XmlWriter w = XmlWriter.Create(filePath))
            {
                serializer.Serialize(w, entity);
            }
        }

        public T Deserialize<T>(string filePath) where T : new()
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            using (XmlReader r = XmlReader.Create(filePath))
            {
                // CanDeserialize only checks that the root element matches T. A file holding
                // another type fails here instead of deep inside Deserialize.
                if (!serializer.CanDeserialize(r))
                {
                    throw new InvalidOperationException("Cannot deserialize file");
                }

                return (T) serializer.Deserialize(r);
            }
        }
    }
}
