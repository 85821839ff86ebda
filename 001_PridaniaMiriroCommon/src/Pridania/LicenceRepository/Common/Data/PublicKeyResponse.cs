/*
 * A response carrying a key name and key data as strings, stored under their property names so
 * that ToXElement writes KeyName and KeyData child elements.
 */
using System.Xml.Linq;
using Pridania.LicenceRepository.Common.Attributes;
using Pridania.LicenceRepository.Common.Services;

namespace Pridania.LicenceRepository.Common.Data
{
    public class PublicKeyResponse : DataResponseObject
    {
        public PublicKeyResponse() : base()
        {
        }
        public PublicKeyResponse(string keyName, string keyData) : base()
        {
            _dictionary.Add(nameof(KeyName), keyName);
            _dictionary.Add(nameof(KeyData), keyData);
        }

        /// <summary>
        /// The element must be named PublicKeyResponse, or the base throws FormatException.
        /// </summary>
        public PublicKeyResponse(XElement element, SymetricDecryptionService decryption) : base(element, decryption)
        {
        }

        /// <summary>
        /// Default mode means the value is written and read as plain text, never encrypted.
        /// </summary>
        [ResponseCommunication(ResponseCommunicationMode.Default)]
        public string KeyName
        {
            get
            {
                return Value<string>(nameof(KeyName));
            }

        }
        [ResponseCommunication(ResponseCommunicationMode.Default)]
        public string KeyData
        {
            get
            {
                return Value<string>(nameof(KeyData));
            }
        }
    }
}
