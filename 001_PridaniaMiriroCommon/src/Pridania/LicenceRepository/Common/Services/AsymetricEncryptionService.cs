/*
 * Encrypts data with an RSA public key given in XML form and returns the ciphertext as one Base64
 * element named by the caller. EncryptText turns a string into UTF-8 bytes and hands them to
 * EncryptBytes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using System.Xml.Linq;
using NLog;

namespace Pridania.LicenceRepository.Common.Services
{
    public class AsymetricEncryptionService : IDisposable
    {

        public AsymetricEncryptionService(string publicKey)
        {
            var cspParams = new CspParameters(1) { };
            var rsaProvider = new RSACryptoServiceProvider(cspParams);
            _encryptionProvider = rsaProvider;

            _encryptionProvider.FromXmlString(publicKey);
        }

        private int _maximumEncryptionChunkLength = 60;

        private RSACryptoServiceProvider _encryptionProvider { get; set; }

        /// <summary>
        /// The whole input goes into a single RSA call with OAEP SHA-1 padding, so it must fit one
        /// block: the key size in bytes minus 42, e.g. 214 bytes for a 2048-bit key. Larger input
        /// throws CryptographicException, and null or empty input throws ArgumentNullException.
        /// </summary>
        public List<XElement> EncryptBytes(byte[] bytes, string nodeName)
        {
            if (bytes == null || bytes.Length == 0)
            {
                throw new ArgumentNullException(nameof(bytes));
            }



            #region Путь 1

            var encrypted = _encryptionProvider.Encrypt(bytes, RSAEncryptionPadding.OaepSHA1);
            _encryptionProvider.Dispose();
            _encryptionProvider = null;
            var result = new XElement(nodeName, Convert.ToBase64String(encrypted));
            return new List<XElement>() { result };

            #endregion

        }

        public List<XElement> EncryptText(string text, string nodeName)
        {
            var bytes = Encoding.UTF8.GetBytes(text);
            return EncryptBytes(bytes, nodeName);
        }

        public void Dispose()
        {
            if (_encryptionProvider != null)
            {
                _encryptionProvider.Dispose();
                _encryptionProvider = null;
            }
        }
    }
}
