/*
 * Encrypts bytes or text with AES-256 in CBC mode with PKCS7 padding, deriving the key and IV from
 * a password and salt with PBKDF2 the same way SymetricDecryptionService does. The password is
 * fixed at construction. The salt is either random or supplied, and it is public so it can travel
 * with the ciphertext. Text is encoded as UTF-16 unless another encoding is given, and the Base64
 * variants wrap EncryptText and EncryptBytes for XML transport.
 */
using System;
using System.Linq;
using System.Text;
using NLog;
using System.Security.Cryptography;
using System.IO;

namespace Pridania.LicenceRepository.Common.Services
{
    public class SymetricEncryptionService
    {

        /// <summary>
        /// A null or whitespace-only password is rejected, and a random 32-byte salt is generated.
        /// </summary>
        public SymetricEncryptionService(string pass)
        {
            if (string.IsNullOrWhiteSpace(pass) == true)
            {
                throw new ArgumentNullException(nameof(pass));
            }

            Pass = pass;
            Salt = CreateRandomSalt();
        }

        public SymetricEncryptionService(string pass, byte[] salt)
        {
            if (string.IsNullOrWhiteSpace(pass) == true)
            {
                throw new ArgumentNullException(nameof(pass));
            }

            if (salt == null)
            {
                throw new ArgumentNullException(nameof(salt));
            }

            if (salt.Length != 13)
            {
                throw new ArgumentOutOfRangeException(nameof(salt), $"Expected is 13 bytes length array");
            }

            Pass = pass;
            Salt = salt;
        }

        private static Encoding _encoding = Encoding.Unicode;

        private string Pass { get; set; }
        public byte[] Salt { get; private set; }

        /// <summary>
        /// Empty or whitespace-only text throws ArgumentNullException, so a blank string value
        /// cannot be encrypted through this path, for instance from ToXElement.
        /// </summary>
        public byte[] EncryptText(string clearText, Encoding encoding = null)
        {
            if (string.IsNullOrWhiteSpace(clearText) == true)
            {
                throw new ArgumentNullException(nameof(clearText));
            }

            return EncryptBytes((encoding ?? _encoding).GetBytes(clearText));
        }

        public string EncryptTextToBase64String(string clearText, Encoding encoding = null)
        {
            if (string.IsNullOrWhiteSpace(clearText) == true)
            {
                throw new ArgumentNullException(nameof(clearText));
            }

            var encrypted = EncryptText(clearText, encoding);
            return Convert.ToBase64String(encrypted);
        }

        public string EncryptBytesToBase64String(byte[] clearBytes)
        {
            if (clearBytes == null)
            {
                throw new ArgumentNullException(nameof(clearBytes));
            }

            var encrypted = EncryptBytes(clearBytes);
            return Convert.ToBase64String(encrypted);
        }

        public byte[] EncryptBytes(byte[] clearBytes)
        {
            if (clearBytes == null)
            {
                throw new ArgumentNullException(nameof(clearBytes));
            }

            // Uses the same derivation order as the decryptor: 32 key bytes, then 16 IV bytes,
            // from one PBKDF2 stream. Changing the order on one side only makes decryption fail.
            var derivedBytes = new Rfc2898DeriveBytes(Pass, Salt);
            try
            {
                return Encrypt(clearBytes, derivedBytes.GetBytes(32), derivedBytes.GetBytes(16));
            }
            finally
            {
                derivedBytes.Dispose();
            }
        }

        /// <summary>
        /// Output length is the input rounded up to the next 16-byte block, plus a full extra block
        /// when the input is already aligned, e.g. 20 bytes give 32 and 32 bytes give 48.
        /// </summary>
        private static byte[] Encrypt(byte[] plainTextBytes, byte[] keyBytes, byte[] ivBytes)
        {
            // https://docs.microsoft.com/de-de/dotnet/api/system.security.cryptography.rijndaelmanaged.mode?view=netframework-4.7.2
            // Create uninitialized Rijndael encryption object.
            var symmetricKey = new RijndaelManaged();
            symmetricKey.KeySize = 256;
            symmetricKey.Mode = CipherMode.CBC;
            symmetricKey.Padding = PaddingMode.PKCS7;

            // Generate encryptor from the existing key bytes and initialization vector. Key size will be defined based on the number of the key bytes.
            ICryptoTransform encryptor = symmetricKey.CreateEncryptor(keyBytes, ivBytes);

            // Define memory stream which will be used to hold encrypted data.
            MemoryStream memoryStream = new MemoryStream(4096);

            // FlushFinalBlock writes the padded last block, without which the ciphertext would be
            // cut short. Closing the CryptoStream also closes memoryStream, but ToArray still
            // works on a closed MemoryStream.
            using (CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
            {
                // Start encrypting.
                cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
                // Finish encrypting.
                cryptoStream.FlushFinalBlock();
                cryptoStream.Close();
            }

            // Convert our encrypted data from a memory stream into a byte array.
            var cipherTextBytes = memoryStream.ToArray();
            memoryStream.Close();
            return cipherTextBytes;
        }

        public byte[] CreateRandomSalt()
        {
            const int bits = 256;
            byte[] bytes = new byte[bits / 8];

            using (var random = new RNGCryptoServiceProvider())
            {
                random.GetBytes(bytes);
            }

            // Stores the new salt as well as returning it, so ciphertext made earlier needs the
            // old salt to be decrypted.
            Salt = bytes;
            return bytes;
        }
    }
}
