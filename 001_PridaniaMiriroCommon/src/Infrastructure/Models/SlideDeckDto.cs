/*
 * Data shape of a slide deck library file for XmlSerializer: Name, a base64 Thumbnail and
 * SlideCount. SlideCount reads as 0 when the element is absent.
 */
namespace Pridania.Miriro.Common.Infrastructure.Models
{
    public class SlideDeckDto
    {
        private string _name;
        private string _thumbnail;
        private int _slideCount;

        public SlideDeckDto()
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

        public int SlideCount
        {
            get { return _slideCount; }
            set { _slideCount = value; }
        }
    }
}
