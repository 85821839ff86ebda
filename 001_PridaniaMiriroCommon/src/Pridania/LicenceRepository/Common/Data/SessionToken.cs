/*
 * Wraps a session token byte array for a request, marked for encrypted transfer. The constructor
 * stores its own copy of the given bytes, so later changes to the caller's array do not alter the
 * token. ToString shows the token as Base64 or reports it empty.
 */
using System;
using System.Xml.Linq;
using Pridania.LicenceRepository.Common.Attributes;
using Pridania.LicenceRepository.Common.Extensions;
using Pridania.LicenceRepository.Common.Services;

namespace Pridania.LicenceRepository.Common.Data
{
    public class SessionToken : DataRequestObject
    {
        public SessionToken() : base()
        {
        }

        /// <summary>
        /// token must be non-null, because CopyBytes reads its Length.
        /// </summary>
        public SessionToken(byte[] token) : base()
        {
            _dictionary.Add(nameof(Token), CopyBytes(token));
        }

        public SessionToken(XElement element, AsymetricDecryptionService decryption) : base(element, decryption)
        {
        }

        [RequestCommunication(RequestCommunicationMode.Encrypted)]
        public byte[] Token
        {
            get
            {
                return Value<byte[]>(nameof(Token));
            }

            set
            {
                SetValue(value, nameof(Token));
            }
        }

        public override string ToString()
        {
            // The token is read once into a local, so the null check, length check and encoding
            // all use the same array.
            var token = Token;
            if (token != null && token.Length > 0)
            {
                return "Session Token: " + Convert.ToBase64String(token);
            }
            return "Session Token is Empty";
        }

        /// <summary>
        /// Copies the array element by element, so the result shares no storage with input.
        /// </summary>
        private static byte[] CopyBytes(byte[] input)
        {
            var result = new byte[input.Length];
            for (int i = 0; i < input.Length; i ++)
            {
                result[i] = input[i];
            }
            return result;
        }

    }
}
