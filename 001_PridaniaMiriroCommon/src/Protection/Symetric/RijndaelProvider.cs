using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Pridania.Miriro.Common.Protection.Symetric
{
    /// <summary>
    /// A symetric protection using rijndael. Works only with the same password and salt.
    /// </summary>
    public class RijndaelProvider : IDisposable
    {
        #region Fields
        /// <summary>
        /// This is the default text encoding (UTF-16). Decryption must use the same encoding that
        /// encryption used.
        /// </summary>
        private static Encoding encoding = Encoding.Unicode;
        private Byte[] salt;
        /// <summary>
        /// Reset and GetBytes share this one derivation state, so calls on the same instance must
        /// not overlap. After Dispose it is null, and every encrypt or decrypt call throws.
        /// </summary>
        private Rfc2898DeriveBytes deriveBytes;
        #endregion

        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="RijndaelProvider" /> class.
        /// </summary>
        /// <param name="pass">The pass phrase from which a pseudo-random password among with a salt to generate a key.</param>
        /// <exception cref="ArgumentNullException">pass</exception>
        public RijndaelProvider(String pass)
        {
            // A new random salt is made here, so data can only be decrypted later if the caller
            // saves Salt and passes it, with the same pass, to the other constructor.
            if (String.IsNullOrWhiteSpace(pass)) { throw new ArgumentNullException(nameof(pass)); }

            this.SetSalt(this.GenerateInitialSalt());
            this.SetDeriveBytes(new Rfc2898DeriveBytes(pass, Salt));
        }

        public RijndaelProvider(String pass, Byte[] salt)
        {
            if (String.IsNullOrWhiteSpace(pass)) { throw new ArgumentNullException(nameof(pass)); }
            if (salt == null) { throw new ArgumentNullException(nameof(salt)); }
            // 13 bytes is the length GenerateInitialSalt produces, so a saved Salt always passes
            // this check.
            if (salt.Length != 13) { throw new ArgumentOutOfRangeException(nameof(salt), "salt must be of 13 bytes size for rijndael encryption."); }
            this.SetSalt(salt);
            this.SetDeriveBytes(new Rfc2898DeriveBytes(pass, salt));
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the salt.
        /// </summary>
        /// <value>
        /// The salt.
        /// </value>
        public Byte[] Salt
        {
            get { return salt; }
        }
        #endregion

        #region Setters & Getters
        private void SetSalt(Byte[] salt)
        {
            this.salt = salt;
        }
        private Rfc2898DeriveBytes GetDeriveBytes()
        {
            return deriveBytes;
        }

        private void SetDeriveBytes(Rfc2898DeriveBytes deriveBytes)
        {
            this.deriveBytes = deriveBytes;
        }
        #endregion

        #region Encrypt  

        /// <summary>
        /// Encrypts the string text and returns an encrypted byte[].
        /// </summary>
        /// <param name="clearText">The clear text.</param>
        /// <param name="encoding">The encoding.</param>
        /// <returns>byte[] - encrypted text bytes.</returns>
        public Byte[] EncryptText(String clearText, Encoding encoding = null)
        {
            // Null or empty text returns an empty array without encrypting. Decrypting an empty
            // array returns empty text, so the round trip still holds.
            if (String.IsNullOrEmpty(clearText)) { return new Byte[0]; }
            Byte[] clearBytes = (encoding ?? RijndaelProvider.encoding).GetBytes(clearText);
            // Reset restarts the derived byte stream, so every call takes the same first 48 bytes:
            // 32 for the key, then 16 for the IV. Without it, a second call on the same instance
            // would get different bytes and its output could not be decrypted.
            this.GetDeriveBytes().Reset();
            // Arguments are evaluated left to right, so the 32-byte key is drawn before the
            // 16-byte IV. Swapping them changes both values.
            return EncryptInternal(clearBytes,
            this.GetDeriveBytes().GetBytes(32),
            this.GetDeriveBytes().GetBytes(16));
        }

        /// <summary>
        /// Encrypts the string text and returns the Base64 encoded string of the encrypted data.
        /// </summary>
        /// <param name="clearText">The clear text.</param>
        /// <param name="encoding">The encoding.</param>
        /// <returns></returns>
        public String EncryptTextToBase64String(String clearText, Encoding encoding = null)
        {
            if (String.IsNullOrEmpty(clearText)) { return String.Empty; }
            Byte[] clearBytes = (encoding ?? RijndaelProvider.encoding).GetBytes(clearText);
            this.GetDeriveBytes().Reset();
            return Convert.ToBase64String(EncryptInternal(clearBytes,
            this.GetDeriveBytes().GetBytes(32),
            this.GetDeriveBytes().GetBytes(16)));
        }

        /// <summary>
        /// Encrypts the bytes and returns the Base64 encoded string of the encrypted data.
        /// </summary>
        /// <param name="clearBytes">The clear text as bytes.</param>
        public String EncryptBytesToBase64String(Byte[] clearBytes)
        {
            if (clearBytes == null || clearBytes.Length == 0) { return String.Empty; }
            this.GetDeriveBytes().Reset();
            return Convert.ToBase64String(EncryptInternal(clearBytes,
            this.GetDeriveBytes().GetBytes(32),
            this.GetDeriveBytes().GetBytes(16)));
        }


        /// <summary>
        /// Encrypts the bytes and returns an encrytpted byte[].
        /// </summary>
        /// <param name="clearBytes">The clear text as bytes.</param>
        public Byte[] EncryptBytes(Byte[] clearBytes)
        {
            if (clearBytes == null || clearBytes.Length == 0) { return new Byte[0]; }
            this.GetDeriveBytes().Reset();
            return EncryptInternal(clearBytes,
            this.GetDeriveBytes().GetBytes(32),
            this.GetDeriveBytes().GetBytes(16));
        }
        #endregion

        #region Decrypt

        /// <summary>
        /// Decrypts the base64 text and returns the clear text as a string.
        /// </summary>
        /// <param name="base64Text">The encrypted Base64 string.</param>
        /// <param name="encoding">The encoding.</param>
        /// <returns></returns>
        public String DecryptBase64Text(String base64Text, Encoding encoding = null)
        {
            if (String.IsNullOrWhiteSpace(base64Text)) { return String.Empty; }

            // The input is decoded outside the try, so invalid Base64 throws FormatException
            // instead of returning empty.
            Byte[] cipheredBytes = Convert.FromBase64String(base64Text);
            Encoding enc = encoding != null ? encoding : RijndaelProvider.encoding;
            this.GetDeriveBytes().Reset();

            // A wrong pass, wrong salt or corrupt data returns empty, which looks the same as an
            // empty plaintext.
            try
            {
                Byte[] decipheredBytes = DecryptInternal(cipheredBytes, this.GetDeriveBytes().GetBytes(32), this.GetDeriveBytes().GetBytes(16));
                return enc.GetString(decipheredBytes);
            }
            catch
            {
                return String.Empty;
            }
        }

        /// <summary>
        ///     Decrypts a base64-encoded string to an array of bytes.
        /// </summary>
        /// <param name="base64Text">A Base64-encoded string of encrypted data.</param>
        /// <returns>A byte[] as originally encrypted data.</returns>
        public Byte[] DecryptBase64TextToBytes(String base64Text)
        {
            if (String.IsNullOrWhiteSpace(base64Text)) { return new Byte[0]; }
            this.GetDeriveBytes().Reset();

            Byte[] cipheredBytes = Convert.FromBase64String(base64Text);

            try
            {
                Byte[] decipheredBytes = DecryptInternal(cipheredBytes, this.GetDeriveBytes().GetBytes(32), this.GetDeriveBytes().GetBytes(16));
                return decipheredBytes;
            }
            catch
            {
                return new Byte[0];
            }
        }

        /// <summary>
        /// Decrypts an array of encrypted bytes to a string.
        /// </summary>
        /// <param name="encryptedBytes">The encrypted data.</param>
        /// <returns>Plaintext string.</returns>
        public String DecryptBytesToText(Byte[] encryptedBytes, Encoding encoding = null)
        {
            if (encryptedBytes == null || encryptedBytes.Length == 0) { return String.Empty; }
            this.GetDeriveBytes().Reset();
            try
            {
                Encoding enc = encoding != null ? encoding : RijndaelProvider.encoding;
                Byte[] decipheredBytes = DecryptInternal(encryptedBytes, this.GetDeriveBytes().GetBytes(32), this.GetDeriveBytes().GetBytes(16));
                return enc.GetString(decipheredBytes);
            }
            catch
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// Decrypts an array of encrypted bytes.
        /// </summary>
        /// <param name="encryptedBytes">The encrypted data.</param>
        /// <returns>Plaintext bytes.</returns>
        public Byte[] DecryptBytes(Byte[] encryptedBytes)
        {
            if (encryptedBytes == null || encryptedBytes.Length == 0) { return new Byte[0]; }
            this.GetDeriveBytes().Reset();
            try
            {
                Byte[] decipheredBytes = DecryptInternal(encryptedBytes, this.GetDeriveBytes().GetBytes(32), this.GetDeriveBytes().GetBytes(16));
                return decipheredBytes;
            }
            catch
            {
                return new Byte[0];
            }
        }
        #endregion

        #region Encrypt decrypt methods
        //encrypt core
        private static Byte[] EncryptInternal(Byte[] clearBytes, Byte[] key, Byte[] iv)
        {
            // Rijndael.Create defaults to a 128-bit block with CBC and PKCS7 padding, so output is
            // padded to the next multiple of 16. For example, 20 bytes of clear data give 32, and
            // exactly 16 bytes also give 32.
            using (MemoryStream ms = new MemoryStream())
            {
                using (Rijndael alg = Rijndael.Create())
                {
                    alg.Key = key;
                    alg.IV = iv;
                    using (CryptoStream cs = new CryptoStream(ms, alg.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        cs.Write(clearBytes, 0, clearBytes.Length);
                        // Close flushes the final padded block, so ToArray must come after it.
                        // MemoryStream still allows ToArray once it is closed.
                        cs.Close();
                        Byte[] cipheredBytes = ms.ToArray();
                        return cipheredBytes;
                    }
                }
            }
        }

        private static Byte[] DecryptInternal(Byte[] cipheredBytes, Byte[] key, Byte[] iv)
        {
            try
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    using (Rijndael alg = Rijndael.Create())
                    {
                        alg.Key = key;
                        alg.IV = iv;
                        using (CryptoStream cs = new CryptoStream(ms, alg.CreateDecryptor(), CryptoStreamMode.Write))
                        {
                            cs.Write(cipheredBytes, 0, cipheredBytes.Length);
                            // Padding is checked when the final block is flushed here, so a wrong
                            // key usually throws at this point and becomes an empty result below.
                            cs.Close();
                            Byte[] decipheredBytes = ms.ToArray();
                            return decipheredBytes;
                        }
                    }
                }

            }
            catch
            {
                return new Byte[0];
            }
        }
        #endregion

        #region Method
        private Byte[] GenerateInitialSalt()
        {
            Byte[] salt = new Byte[13];
            using (RNGCryptoServiceProvider provider = new RNGCryptoServiceProvider())
            {
                provider.GetBytes(salt);
                return salt;
            }
        }
        #endregion

        #region IDisposable
        public void Dispose()
        {
            this.GetDeriveBytes()?.Dispose();
            this.SetDeriveBytes(null);
        }
        #endregion
    }
}
