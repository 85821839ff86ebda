/*
 * Validation request that identifies an earlier activation by its ID, with a Magic value and a
 * response password and salt. It yields an ActivationResponse and replaces the type-name endpoint
 * with the validation endpoint.
 */
using System;
using Pridania.LicenceRepository.Common.Data;

namespace Pridania.LicenceRepository.Common.Communication.Requests
{
    public partial class Validation : RequestSingle<ActivationResponse>
    {
        public Validation(Guid activationID, string magic, string responsePass, byte[] responseSalt)
        {
            ActivationID = activationID;
            Magic = magic;
            ResponsePass = responsePass;
            ResponseSalt = responseSalt;
            EndPoint = "<validation-endpoint>";
        }

        public Guid ActivationID { get; private set; }

        public string Magic { get; private set; }

        public string ResponsePass { get; private set; }

        public byte[] ResponseSalt { get; private set; }
    }
}
