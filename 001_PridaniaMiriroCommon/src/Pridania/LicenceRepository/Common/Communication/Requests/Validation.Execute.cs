using Pridania.LicenceRepository.Common.Data;
using Pridania.Miriro.Common.License.ServiceModels.Requests;

namespace Pridania.LicenceRepository.Common.Communication.Requests
{
    public partial class Validation
    {
        /// <summary>
        /// Posts the validation of an existing activation to the licence server
        /// </summary>
        protected override ResultSingle<ActivationResponse> Execute()
        {
            var request = new ValidationRequest(ActivationID, Magic, ResponsePass, ResponseSalt);
            return new RestClient<ValidationRequest, ActivationResponse>(request, Url, EndPoint).Post();
        }
    }
}
