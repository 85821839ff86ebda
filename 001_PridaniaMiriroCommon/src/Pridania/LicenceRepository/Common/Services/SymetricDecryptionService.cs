/*
 * Decrypts Base64 ciphertext with AES-256 in CBC mode with PKCS7 padding, using a key and IV
 * derived from a password and salt that this instance generates for itself. Pass and Salt are
 * public so the encrypting side can be given the same pair, and both sides must run the same
 * derivation for the output to match. DecryptBase64Text decodes the plaintext bytes as UTF-16
 * unless another encoding is passed.
 */
using System;
using System.Text;
using NLog;
using System.Security.Cryptography;
using System.IO;

namespace Pridania.LicenceRepository.Common.Services
{
    public class SymetricDecryptionService
    {
        /// <summary>
        /// UTF-16 little-endian, matching the default in SymetricEncryptionService.
        /// </summary>
        private static Encoding _encoding = Encoding.Unicode;

        // Define fields.
        public string Pass { get; private set; }
        public byte[] Salt { get; private set; }

        public SymetricDecryptionService()
        {
            Pass = CreateRandomPass();
            Salt = CreateRandomSalt();
        }

        public string DecryptBase64Text(string base64Text, Encoding encoding = null)
        {
            var bytes = DecryptBase64TextToBytes(base64Text);
            return (encoding ?? _encoding).GetString(bytes);
        }

        public byte[] DecryptBase64TextToBytes(string base64Text)
        {
            var encrypted = Convert.FromBase64String(base64Text);
            // Runs PBKDF2 over Pass and Salt. The first 32 bytes become the 256-bit key and the
            // next 16 the IV, in that order, so swapping the two calls would derive different
            // values.
            var derivedBytes = new Rfc2898DeriveBytes(Pass, Salt);
            try
            {
                return Decrypt(encrypted, derivedBytes.GetBytes(32), derivedBytes.GetBytes(16));
            }
            finally
            {
                derivedBytes.Dispose();
            }
        }

        private static byte[] Decrypt(byte[] cipherTextBytes, byte[] keyBytes, byte[] ivBytes)
        {
            // Create uninitialized Rijndael encryption object.
            var symmetricKey = new RijndaelManaged();
            symmetricKey.KeySize = 256;
            symmetricKey.Mode = CipherMode.CBC;
            symmetricKey.Padding = PaddingMode.PKCS7;

            ICryptoTransform decryptor = symmetricKey.CreateDecryptor(keyBytes, ivBytes);
            MemoryStream memoryStream = new MemoryStream(cipherTextBytes);
            CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read);
            // Under PKCS7 the plaintext is never longer than the ciphertext, so a buffer of cipher
            // length is enough; the result is then trimmed to the count actually read.
            byte[] plainTextBytes = new byte[cipherTextBytes.Length];
            int decryptedByteCount = cryptoStream.Read(plainTextBytes, 0, plainTextBytes.Length);
            memoryStream.Close();
            cryptoStream.Close();
            var result = new byte[decryptedByteCount];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = plainTextBytes[i];
            }
            return result;
        }

        public string CreateRandomPass()
        {
            // Each of the 16 characters is picked by a random byte modulo the length of this set.
            const string allowedChars = "abcdefghijkmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789~!@#$%^&*";
            char[] chars = new char[16];

            var randomBytes = new byte[16];
            using (var random = new RNGCryptoServiceProvider())
            {
                random.GetBytes(randomBytes);
            }
            for (int i = 0; i < 16; i++)
            {
                chars[i] = allowedChars[randomBytes[i] % allowedChars.Length];
            }

            Pass = new string(chars);
            return Pass;
        }

        /// <summary>
        /// 256 bit salt
        /// </summary>
        /// <returns></returns>
        public byte[] CreateRandomSalt()
        {
            // Produces 32 random bytes and also stores them in Salt, as CreateRandomPass does for
            // Pass. Calling either after the pair was shared means data encrypted with the old
            // values no longer decrypts here.
            const int bits = 256;
            byte[] bytes = new byte[bits / 8];

            using (var random = new RNGCryptoServiceProvider())
            {
                random.GetBytes(bytes);
            }

            Salt = bytes;
            return bytes;
        }
    }
}
