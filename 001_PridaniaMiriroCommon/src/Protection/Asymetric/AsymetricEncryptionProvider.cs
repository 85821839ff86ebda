using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;

namespace Pridania.Miriro.Common.Protection.Asymetric
{
    /// <summary>
    /// Encrypts with RSA and OAEP padding, splitting input into blocks of rsaBlockLength bytes
    /// because one RSA call can only take a limited number of bytes. Built from a public key, it
    /// can encrypt but not decrypt.
    /// </summary>
    public class AsymetricEncryptionProvider: IDisposable
    {
        #region Fields

        private RSACryptoServiceProvider rsaCrypto;
        /// <summary>
        /// This is the number of plain bytes per RSA call. Text is UTF-16, so 60 bytes hold 30
        /// characters. Each block's ciphertext is as long as the key modulus, whatever the block
        /// size.
        /// </summary>
        private Int32 rsaBlockLength = 60;

        #endregion

        #region Constructor
        /// <summary>
        /// Create an asymetric crypto provider with no key information.
        /// </summary>
        public AsymetricEncryptionProvider() { }

        /// <summary>
        /// Create an asymetric crypto provider with a public key.
        /// With this public key read, a <see cref="AsymetricEncryptionProvider"/> can only encrypt, not decipher.
        /// </summary>
        /// <param name="publicKey">The public key used for encryption.</param>
        public AsymetricEncryptionProvider(Byte[] publicKey)
        {
            if (publicKey == null) { throw new ArgumentNullException(nameof(publicKey)); }
            // This is the same provider type the Key setter uses, so both routes build the same
            // kind of provider.
            var parameters = new CspParameters()
            {
                ProviderType = 1
            };
            this.rsaCrypto = new RSACryptoServiceProvider(parameters);
            // The key bytes are the UTF-16 encoding of the XML key string, which is the form the
            // Key getter returns.
            var stringKey = Encoding.Unicode.GetString(publicKey);
            this.rsaCrypto.FromXmlString(stringKey);
        }

        /// <summary>
        /// Create an asymetric crypto provider with a public key.
        /// With this public key read, a <see cref="AsymetricEncryptionProvider"/> can only encrypt, not decipher.
        /// </summary>
        /// <param name="publicKey">The public key used for encryption.</param>
        public AsymetricEncryptionProvider(String publicKey)
        {
            if (String.IsNullOrWhiteSpace(publicKey)) { throw new ArgumentNullException(nameof(publicKey)); }
            var parameters = new CspParameters()
            {
                ProviderType = 1
            };
            this.rsaCrypto = new RSACryptoServiceProvider(parameters);
            this.rsaCrypto.FromXmlString(publicKey);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Get or sets the key. The <see cref="Key"/> is the string representation of the public key. See <see cref="Encoding.Unicode"/>.
        /// </summary>
        /// <exception cref="ArgumentNullException">the value to set is <see langword="null"/>.</exception>
        public byte[] Key
        {
            get
            {
                // Only the public parameters are exported, so the returned key never carries
                // private material. The value is null until a key is set, and again after Dispose.
                if (this.rsaCrypto != null)
                    return Encoding.Unicode.GetBytes(this.rsaCrypto.ToXmlString(false));
                return null;
            }
            set
            {
                // The provider is created lazily, so setting Key also brings an instance back into
                // use after Dispose. A null value throws from GetString.
                if (this.rsaCrypto == null)
                {
                    CspParameters cspParams = new CspParameters();
                    cspParams.ProviderType = 1;
                    this.rsaCrypto = new RSACryptoServiceProvider(cspParams);
                }
                var str = Encoding.Unicode.GetString(value);
                this.rsaCrypto.FromXmlString(str);
            }
        }

        #endregion

        #region Methods
        public List<XElement> EncryptText(String text, String nodeName)
        {
            // This is thrown both after Dispose and when no key was ever supplied. text must not
            // be null.
            if (rsaCrypto == null) { throw new ObjectDisposedException(nameof(rsaCrypto)); }
            //convert data to bytes  
            byte[] b = Encoding.Unicode.GetBytes(text);
            // For example, 150 bytes give blocks of 60, 60 and 30, so three elements. 120 bytes
            // give two full blocks and no tail. Empty input takes the single-call branch and still
            // gives one element.
            if (b.Length > rsaBlockLength)
            {
                // Elements are in input order. The receiver must decrypt each one and join the
                // results in that same order.
                List<XElement> result = new List<XElement>();
                //encryption buffer. Needs to be used if encrypting more than maximum allowed bytes  
                for (Int32 i = 0; i < b.Length; i = i + rsaBlockLength)
                {
                    if (b.Length - i >= rsaBlockLength)
                    {
                        Byte[] buffer = new Byte[rsaBlockLength];
                        Array.Copy(b, i, buffer, 0, rsaBlockLength);
                        var cipher = Convert.ToBase64String(this.rsaCrypto.Encrypt(buffer, true));
                        result.Add(new XElement(nodeName, cipher));
                    }
                    else
                    {
                        // Only the last block can be shorter. It is sized to the remainder so that
                        // no zero bytes are added to the plaintext.
                        Int32 newBufferSize = b.Length - i;//unused garbage needs to be eliminated  
                        Byte[] bufferTail = new Byte[newBufferSize];
                        Array.Copy(b, i, bufferTail, 0, newBufferSize);
                        var cipher = Convert.ToBase64String(this.rsaCrypto.Encrypt(bufferTail, true));
                        result.Add(new XElement(nodeName, cipher));
                    }
                }
                return result;
            }
            else
            {
                var result = new List<XElement>();
                var cipher = Convert.ToBase64String(this.rsaCrypto.Encrypt(b, true));
                result.Add(new XElement(nodeName, cipher));
                return result;
            }
        }

        /// <summary>
        /// This uses the same chunking as EncryptText but on raw bytes. bytes must not be null.
        /// </summary>
        public List<XElement> EncryptBytes(Byte[] bytes, String nodeName)
        {
            if (rsaCrypto == null) { throw new ObjectDisposedException(nameof(rsaCrypto)); }

            if (bytes.Length > rsaBlockLength)
            {
                List<XElement> result = new List<XElement>();
                //encryption buffer. Needs to be used if encrypting more than maximum allowed bytes  
                for (int i = 0; i < bytes.Length; i = i + rsaBlockLength)
                {
                    if (bytes.Length - i >= rsaBlockLength)
                    {
                        byte[] buffer = new byte[rsaBlockLength];
                        Array.Copy(bytes, i, buffer, 0, rsaBlockLength);
                        var cipher = Convert.ToBase64String(this.rsaCrypto.Encrypt(buffer, true));
                        result.Add(new XElement(nodeName, cipher));
                    }
                    else
                    {
                        int newBufferSize = bytes.Length - i;//unused garbage needs to be eliminated  
                        byte[] bufferTail = new byte[newBufferSize];
                        Array.Copy(bytes, i, bufferTail, 0, newBufferSize);
                        var cipher = Convert.ToBase64String(this.rsaCrypto.Encrypt(bufferTail, true));
                        result.Add(new XElement(nodeName, cipher));
                    }
                }
                return result;
            }
            else
            {
                var result = new List<XElement>();
                var cipher = Convert.ToBase64String(this.rsaCrypto.Encrypt(bytes, true));
                result.Add(new XElement(nodeName, cipher));
                return result;
            }
        }


        public List<Byte[]> EncryptData(String data)
        {
            // This method reports a missing provider as InvalidOperationException, not
            // ObjectDisposedException. It returns raw ciphertext blocks instead of Base64
            // elements.
            if (rsaCrypto == null) { throw new InvalidOperationException("RSA provider is null"); }
            //convert data to bytes  
            byte[] b = Encoding.Unicode.GetBytes(data);
            if (b.Length > rsaBlockLength)
            {
                List<Byte[]> result = new List<Byte[]>();
                //encryption buffer. Needs to be used if encrypting more than maximum allowed bytes  
                for (int i = 0; i < b.Length; i = i + rsaBlockLength)
                {
                    if (b.Length - i >= rsaBlockLength)
                    {
                        byte[] buffer = new byte[rsaBlockLength];
                        Array.Copy(b, i, buffer, 0, rsaBlockLength);
                        var encBuffer = this.rsaCrypto.Encrypt(buffer, true);
                        result.Add(encBuffer);
                    }
                    else
                    {
                        int newBufferSize = b.Length - i;//unused garbage needs to be eliminated  
                        byte[] bufferTail = new byte[newBufferSize];
                        Array.Copy(b, i, bufferTail, 0, newBufferSize);
                        var encTail = this.rsaCrypto.Encrypt(bufferTail, true);
                        result.Add(encTail);
                    }
                }
                return result;
            }
            else
            {
                var result = new List<Byte[]>();
                var encodedData = this.rsaCrypto.Encrypt(b, true);
                result.Add(encodedData);
                return result;
            }


        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            // Clearing the field makes a second Dispose do nothing, and makes later encrypt calls
            // throw.
            if (this.rsaCrypto != null)
            {
                this.rsaCrypto.Dispose();
                this.rsaCrypto = null;
            }
        }
        #endregion
    }
}
