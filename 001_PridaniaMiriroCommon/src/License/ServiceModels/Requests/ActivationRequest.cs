/*
 * Request for activating a licence key, holding the key, a Magic value, and the pass and salt for
 * the answer. The constructor stores each value in the inherited _dictionary under its property
 * name. Each getter reads the value back with Value<T> under the same nameof key, so renaming a
 * property keeps both sides in step. The RequestCommunication attribute marks ResponsePass as
 * Encrypted and every other property as Default.
 */
using Pridania.LicenceRepository.Common.Attributes;
using Pridania.LicenceRepository.Common.Data;
using Pridania.LicenceRepository.Common.Extensions;

namespace Pridania.Miriro.Common.License.ServiceModels.Requests
{
    /// <summary>
    /// Message sent to the licence server to activate a licence key on this machine.
    /// The server encrypts its answer with <see cref="ResponsePass"/> and <see cref="ResponseSalt"/>.
    /// </summary>
    public class ActivationRequest : DataRequestObject
    {
        public ActivationRequest(string licenceKey, string magic, string responsePass, byte[] responseSalt) : base()
        {
            _dictionary.Add(nameof(LicenceKey), licenceKey);
            _dictionary.Add(nameof(Magic), magic);
            _dictionary.Add(nameof(ResponsePass), responsePass);
            _dictionary.Add(nameof(ResponseSalt), responseSalt.CopyBytes());
        }

        [RequestCommunication(RequestCommunicationMode.Default)]
        public string LicenceKey
        {
            get
            {
                return Value<string>(nameof(LicenceKey));
            }
        }

        [RequestCommunication(RequestCommunicationMode.Default)]
        public string Magic
        {
            get
            {
                return Value<string>(nameof(Magic));
            }
        }

        [RequestCommunication(RequestCommunicationMode.Encrypted)]
        public string ResponsePass
        {
            get
            {
                return Value<string>(nameof(ResponsePass));
            }
        }

        [RequestCommunication(RequestCommunicationMode.Default)]
        public byte[] ResponseSalt
        {
            get
            {
                // The type argument here must match the byte array that the constructor stored
                // under this key.
                return Value<byte[]>(nameof(ResponseSalt));
            }
        }
    }
}
