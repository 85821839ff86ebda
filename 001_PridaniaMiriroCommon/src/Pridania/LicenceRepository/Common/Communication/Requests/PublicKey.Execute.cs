using Pridania.LicenceRepository.Common.Data;

namespace Pridania.LicenceRepository.Common.Communication.Requests
{
    public partial class PublicKey
    {
        /// <summary>
        /// Asks the licence server for the public key that encrypts the requests of this program version
        /// </summary>
        protected override ResultSingle<PublicKeyResponse> Execute()
        {
            var request = new PublicKeyRequest(Program, Version);
            return new RestClient<PublicKeyRequest, PublicKeyResponse>(request, Url, EndPoint).Post();
        }
    }
}
