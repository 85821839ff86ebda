using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Pridania.Miriro.Common;

namespace Pridania.Miriro.Ppt.Migrations.Legacy.Library
{
    /// <summary>
    /// Reads the library files of the former format (<see cref="PridaniaFolderConstants.LegacyLibraryFileExtension"/>).
    /// </summary>
    public class LegacyDeserializer : IDisposable
    {
        private readonly XmlSerializer _serializer = new XmlSerializer(typeof(LegacyLibraryItem));

        public bool CanDeserialize(string file)
        {
            if (!string.Equals(Path.GetExtension(file), PridaniaFolderConstants.LegacyLibraryFileExtension, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            try
            {
                using (XmlReader reader = XmlReader.Create(file))
                {
                    return _serializer.CanDeserialize(reader);
                }
            }
            catch (XmlException)
            {
                return false;
            }
        }

        /// <summary>
        /// The item of the file, named after the file without its extension, as the item's presentation is.
        /// </summary>
        public LegacyLibraryItem Deserialize(string file)
        {
            using (XmlReader reader = XmlReader.Create(file))
            {
                var item = (LegacyLibraryItem)_serializer.Deserialize(reader);
                item.Name = Path.GetFileNameWithoutExtension(file);
                return item;
            }
        }

        public void Dispose()
        {
        }
    }
}
