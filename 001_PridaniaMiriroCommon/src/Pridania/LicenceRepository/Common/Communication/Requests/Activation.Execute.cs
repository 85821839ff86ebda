/*
 * Builds an activation request from the licence key, the magic value and the pass and salt for the
 * response. It then posts the request with a RestClient whose answer comes back as an
 * ActivationResponse wrapped in a ResultSingle.
 */
using Pridania.LicenceRepository.Common.Data;
using Pridania.Miriro.Common.License.ServiceModels.Requests;

namespace Pridania.LicenceRepository.Common.Communication.Requests
{
    public partial class Activation
    {
        /// <summary>
        /// Posts the activation to the licence server
        /// </summary>
        protected override ResultSingle<ActivationResponse> Execute()
        {
            var request = new ActivationRequest(LicenceKey, Magic, ResponsePass, ResponseSalt);
            return new RestClient<ActivationRequest, ActivationResponse>(request, Url, EndPoint).Post();
        }
    }
}
