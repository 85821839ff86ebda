/*
 * Request for checking an existing activation, identified by its activation Guid, together with a
 * Magic value and the pass and salt for the answer. The constructor puts each argument into the
 * inherited _dictionary, keyed by nameof of its property. Each getter reads the entry back through
 * Value<T> with that key and type. Only ResponsePass is marked Encrypted; ActivationID, Magic and
 * ResponseSalt use Default.
 */
using System;
using Pridania.LicenceRepository.Common.Attributes;
using Pridania.LicenceRepository.Common.Data;
using Pridania.LicenceRepository.Common.Extensions;

namespace Pridania.Miriro.Common.License.ServiceModels.Requests
{
    /// <summary>
    /// Message sent to the licence server to check that an activation of this machine is still valid.
    /// The server encrypts its answer with <see cref="ResponsePass"/> and <see cref="ResponseSalt"/>.
    /// </summary>
    public class ValidationRequest : DataRequestObject
    {
        public ValidationRequest(Guid activationID, string magic, string responsePass, byte[] responseSalt) : base()
        {
            _dictionary.Add(nameof(ActivationID), activationID);
            _dictionary.Add(nameof(Magic), magic);
            _dictionary.Add(nameof(ResponsePass), responsePass);
            _dictionary.Add(nameof(ResponseSalt), responseSalt.CopyBytes());
        }

        [RequestCommunication(RequestCommunicationMode.Default)]
        public Guid ActivationID
        {
            get
            {
                // The key and type here must match what the constructor stored under ActivationID.
                return Value<Guid>(nameof(ActivationID));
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
                return Value<byte[]>(nameof(ResponseSalt));
            }
        }
    }
}
