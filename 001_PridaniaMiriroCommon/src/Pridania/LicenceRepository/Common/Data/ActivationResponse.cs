/*
 * Exposes the licence server's answer to an activation or validation as typed properties. Each
 * getter reads its value by name through the base class's Value method. The attribute on each
 * property gives its transmission mode.
 */
using System;
using System.Xml.Linq;
using Pridania.LicenceRepository.Common.Attributes;
using Pridania.LicenceRepository.Common.Services;

namespace Pridania.LicenceRepository.Common.Data
{
    public class ActivationResponse : DataResponseObject
    {
        public ActivationResponse() : base()
        {
        }

        /// <summary>
        /// Builds the response from the xml element the server returned. The decryption service
        /// goes to the base class for the properties marked Encrypted.
        /// </summary>
        public ActivationResponse(XElement element, SymetricDecryptionService decryption) : base(element, decryption)
        {
        }

        /// <summary>
        /// State, ID, Type, ExpiredFromNow and both check day counts are marked Encrypted, while
        /// ShowLicensePane and LicenseMessage are marked Default.
        /// </summary>
        [ResponseCommunication(ResponseCommunicationMode.Encrypted)]
        public ActivationResponseState State
        {
            get
            {
                // nameof ties the name that is read to the property's own name, so renaming a
                // property also changes which value it reads.
                return Value<ActivationResponseState>(nameof(State));
            }
        }

        [ResponseCommunication(ResponseCommunicationMode.Encrypted)]
        public Guid? ID
        {
            get
            {
                return Value<Guid?>(nameof(ID));
            }
        }

        [ResponseCommunication(ResponseCommunicationMode.Encrypted)]
        public int? Type
        {
            get
            {
                return Value<int?>(nameof(Type));
            }
        }

        [ResponseCommunication(ResponseCommunicationMode.Encrypted)]
        public TimeSpan? ExpiredFromNow
        {
            get
            {
                return Value<TimeSpan?>(nameof(ExpiredFromNow));
            }
        }

        [ResponseCommunication(ResponseCommunicationMode.Encrypted)]
        public int? CheckIntervalDays
        {
            get
            {
                return Value<int?>(nameof(CheckIntervalDays));
            }
        }

        [ResponseCommunication(ResponseCommunicationMode.Encrypted)]
        public int? CheckToleranceDays
        {
            get
            {
                return Value<int?>(nameof(CheckToleranceDays));
            }
        }

        [ResponseCommunication(ResponseCommunicationMode.Default)]
        public bool ShowLicensePane
        {
            get
            {
                // ShowLicensePane is the only non-nullable value type here apart from State.
                return Value<bool>(nameof(ShowLicensePane));
            }
        }

        [ResponseCommunication(ResponseCommunicationMode.Default)]
        public string LicenseMessage
        {
            get
            {
                return Value<string>(nameof(LicenseMessage));
            }
        }
    }
}
