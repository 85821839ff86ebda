/*
 * Loads an RSA key pair from its XML form and publishes the public half, also as XML, through
 * PublicKey so a peer can encrypt data for this holder.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Xml.Linq;
using NLog;

namespace Pridania.LicenceRepository.Common.Services
{
    public class AsymetricDecryptionService : IDisposable
    {
        public AsymetricDecryptionService(string privateKey)
        {
            var cspParams = new CspParameters(1) { };
            _provider = new RSACryptoServiceProvider(cspParams);
            // privateKey must be XML that contains the private parameters; ToXmlString(false) then
            // exports only the public ones.
            _provider.FromXmlString(privateKey);
            PublicKey = _provider.ToXmlString(false);
        }

        public string PublicKey { get; private set; }

        private RSACryptoServiceProvider _provider { get; set; }

        public string Decrypt(IEnumerable<XElement> elements)
        {
            return "";
        }

        public byte[] DecryptBytes(IEnumerable<XElement> elements)
        {
            return new byte[0];
        }

        /// <summary>
        /// Can be called more than once: the provider is released on the first call and then set to
        /// null.
        /// </summary>
        public void Dispose()
        {
            if (_provider != null)
            {
                _provider.Dispose();
                _provider = null;
            }
        }
    }
}
