using Pridania.Miriro.Common.Env;

namespace Pridania.Miriro.Common.License
{
    public partial class LicenceIntegrity
    {
        /// <summary>
        /// Identifies this machine and user, so the licence server can count and recognize activations
        /// </summary>
        private string Fingerprint()
        {
            return MachineIdentity.Fingerprint();
        }
    }
}
