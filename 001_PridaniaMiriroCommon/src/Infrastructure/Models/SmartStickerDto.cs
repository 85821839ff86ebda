/*
 * Data shape of a smart sticker library file: XmlSerializer maps Name and Thumbnail, a base64
 * image string, to elements.
 */
namespace Pridania.Miriro.Common.Infrastructure.Models
{
    public class SmartStickerDto
    {
        private string _name;
        private string _thumbnail;

        public SmartStickerDto()
        {
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Thumbnail
        {
            get { return _thumbnail; }
            set { _thumbnail = value; }
        }
    }
}
