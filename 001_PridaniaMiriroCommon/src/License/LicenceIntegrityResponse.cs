/*
 * Wraps one licence server result as an ActivationResultType, either given directly for local
 * failures or mapped from the server's activation state, and keeps the server data when there is
 * any.
 */
using Pridania.LicenceRepository.Common.Data;
using System;

namespace Pridania.Miriro.Common.License
{
    public class LicenceIntegrityResponse
    {
        public LicenceIntegrity.ActivationResultType Type { get; private set; }
        public Pridania.LicenceRepository.Common.Data.ActivationResponse Activation { get; private set; }

        /// <summary>
        /// Used for caught exceptions; Activation stays null, so callers read it only for results
        /// built from server data.
        /// </summary>
        public LicenceIntegrityResponse(LicenceIntegrity.ActivationResultType type)
        {
            this.Type = type;
        }

        /// <summary>
        /// Two states map to NoLicence and two to Success, e.g. AlreadyActivated counts as Success;
        /// any other state gives UnexpectedError. Activation is kept for every state.
        /// </summary>
        public LicenceIntegrityResponse(Pridania.LicenceRepository.Common.Data.ActivationResponse activation)
        {
            switch (activation.State)
            {
                case ActivationResponseState.NotFound: this.Type = LicenceIntegrity.ActivationResultType.NoLicence; break;
                case ActivationResponseState.MaximumActivationsReached: this.Type = LicenceIntegrity.ActivationResultType.LimitExceeded; break;
                case ActivationResponseState.LicenceKeyExpired: this.Type = LicenceIntegrity.ActivationResultType.Expired; break;
                case ActivationResponseState.LicenceOrAccountDeleted: this.Type = LicenceIntegrity.ActivationResultType.NoLicence; break;
                case ActivationResponseState.Activated: this.Type = LicenceIntegrity.ActivationResultType.Success; break;
                case ActivationResponseState.AlreadyActivated: this.Type = LicenceIntegrity.ActivationResultType.Success; break;
                default: this.Type = LicenceIntegrity.ActivationResultType.UnexpectedError; break;
            }

            this.Activation = activation;
        }
     }
}
