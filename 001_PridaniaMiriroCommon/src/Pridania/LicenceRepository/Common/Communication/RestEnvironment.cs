using Pridania.LicenceRepository.Common.Data;
using Pridania.LicenceRepository.Common.Services;

namespace Pridania.LicenceRepository.Common.Communication
{
    /// <summary>
    /// Connection state shared by all requests to the licence server: address, session and the keys
    /// used to encrypt requests and to decrypt responses.
    /// </summary>
    public static class RestEnvironment
    {
        /// <summary>
        /// Address of the licence server
        /// </summary>
        public static string Url { get; private set; }

        /// <summary>
        /// Session sent along with each request, if any
        /// </summary>
        public static SessionToken Session { get; private set; }

        /// <summary>
        /// Encrypts request properties with the public key of the licence server
        /// </summary>
        public static AsymetricEncryptionService Encrpytion { get; private set; }

        /// <summary>
        /// Decrypts response properties with the pass and salt sent along with the request
        /// </summary>
        public static SymetricDecryptionService Decryption { get; private set; }

        public static void AddUrl(string url)
        {
            Url = url;
        }

        public static void AddEncryption(AsymetricEncryptionService encryption)
        {
            if (Encrpytion != null && !ReferenceEquals(Encrpytion, encryption))
            {
                Encrpytion.Dispose();
            }
            Encrpytion = encryption;
        }

        public static void AddDecryption(SymetricDecryptionService decryption)
        {
            Decryption = decryption;
        }
    }
}
