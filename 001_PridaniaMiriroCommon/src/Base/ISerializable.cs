using System.Xml.Linq;

namespace Pridania.Miriro.Common.Base
{
    /// <summary>
    /// A model that writes itself to and reads itself from an XML element.
    /// </summary>
    public interface ISerializable
    {
        XElement ToElement();

        void FromElement(XElement element);
    }
}
