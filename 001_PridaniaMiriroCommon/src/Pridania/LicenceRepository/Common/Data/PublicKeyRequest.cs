/*
 * A request naming who asks for a public key and for which version. Both values are plain strings
 * kept in the base dictionary under their property names.
 */
using System;
using System.Xml.Linq;
using Pridania.LicenceRepository.Common.Attributes;
using Pridania.LicenceRepository.Common.Services;

namespace Pridania.LicenceRepository.Common.Data
{
    public class PublicKeyRequest : DataRequestObject
    {
        public PublicKeyRequest() : base()
        {
        }

        /// <summary>
        /// Each key can be added only once, because Dictionary.Add throws on a repeat.
        /// </summary>
        public PublicKeyRequest(string requestedBy, string version) : base()
        {
            _dictionary.Add(nameof(RequestedBy), requestedBy);
            _dictionary.Add(nameof(Version), version);
        }

        public PublicKeyRequest(XElement element, AsymetricDecryptionService decryption) : base(element, decryption)
        {
        }

        /// <summary>
        /// Default mode marks the value for unencrypted transfer, and the getter returns null when
        /// the value was never set.
        /// </summary>
        [RequestCommunication(RequestCommunicationMode.Default)]
        public string RequestedBy
        {
            get
            {
                return Value<string>(nameof(RequestedBy));
            }
        }

        [RequestCommunication(RequestCommunicationMode.Default)]
        public string Version
        {
            get
            {
                return Value<string>(nameof(Version));
            }
        }
    }
}
