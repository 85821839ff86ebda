/*
 * Public-key request naming a program and version; it keeps the base default endpoint, the class
 * name "PublicKey".
 */
using Pridania.LicenceRepository.Common.Data;

namespace Pridania.LicenceRepository.Common.Communication.Requests
{
    public partial class PublicKey : RequestSingle<PublicKeyResponse>
    {
        public PublicKey(string program, string version)
        {
            Program = program;
            Version = version;
        }

        public string Program { get; private set; }

        public string Version { get; private set; }
    }
}
