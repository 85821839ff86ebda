/*
 * Activation request carrying a licence key, a Magic value, and a response password and salt. The
 * constructor replaces the base constructor's type-name endpoint with the activation endpoint.
 */
using Pridania.LicenceRepository.Common.Data;

namespace Pridania.LicenceRepository.Common.Communication.Requests
{
    public partial class Activation : RequestSingle<ActivationResponse>
    {
        public Activation(string licenceKey, string magic, string responsePass, byte[] responseSalt)
        {
            LicenceKey = licenceKey;
            Magic = magic;
            ResponsePass = responsePass;
            ResponseSalt = responseSalt;
            EndPoint = "<activation-endpoint>";
        }

        public string LicenceKey { get; private set; }

        public string Magic { get; private set; }

        public string ResponsePass { get; private set; }

        public byte[] ResponseSalt { get; private set; }
    }
}
