/*
 * A response with no marked properties, so ToXElement yields just an empty EmptyResponse element.
 * Default returns one shared instance created at type initialization.
 */
using System.Xml.Linq;
using Pridania.LicenceRepository.Common.Services;

namespace Pridania.LicenceRepository.Common.Data
{
    public class EmptyResponse : DataResponseObject
    {
        static EmptyResponse _empty = new EmptyResponse();

        public static EmptyResponse Default
        {
            get
            {
                return _empty;
            }
        }


        public EmptyResponse() : base()
        {

        }

        public EmptyResponse(XElement element, SymetricDecryptionService decryption) : base(element, decryption)
        {

        }
    }
}
