using System;
using System.Security.Cryptography;
using System.Text;

namespace Pridania.Miriro.Common.Protection
{
    /// <summary>
    /// This wraps DPAPI through ProtectedData, so it runs only on Windows. Output can be read back
    /// only under the same scope it was protected with.
    /// </summary>
    public static class LocalProtectedMemory
    {
        /// <summary>
        /// Protects the specified clear text.
        /// </summary>
        /// <param name="clearText">The clear text.</param>
        /// <param name="optionalEntropy">The optional entropy.</param>
        /// <param name="scope">The scope allowed to retrieve the encrypted data.</param>
        /// <returns>Base64 encoded string.</returns>
        public static String Protect(String clearText, String optionalEntropy = null, DataProtectionScope scope = DataProtectionScope.CurrentUser)
        {
            if (clearText == null) { throw new ArgumentNullException(nameof(clearText)); }
            byte[] clearBytes = Encoding.UTF8.GetBytes(clearText);
            // Null and empty entropy are treated the same. Unprotect must get the same entropy, or
            // decryption fails.
            byte[] entropy = String.IsNullOrEmpty(optionalEntropy) ? null : Encoding.UTF8.GetBytes(optionalEntropy);

            byte[] machineProtectedBytes = ProtectedData.Protect(clearBytes, entropy, scope);
            return Convert.ToBase64String(machineProtectedBytes);
        }

        /// <summary>
        /// Unprotects the specified encrypted base64 text.
        /// </summary>
        /// <param name="encryptedBase64Text">The protected text.</param>
        /// <param name="optionalEntropy">The optional entropy.</param>
        /// <param name="scope">The scope.</param>
        /// <returns></returns>
        public static String Unprotect(String encryptedBase64Text, String optionalEntropy = null, DataProtectionScope scope = DataProtectionScope.CurrentUser)
        {
            if (encryptedBase64Text == null) { throw new ArgumentNullException(nameof(encryptedBase64Text)); }
            // Invalid Base64 throws FormatException here. Wrong entropy, scope or user throws
            // CryptographicException from Unprotect.
            byte[] encryptedBytes = Convert.FromBase64String(encryptedBase64Text);
            byte[] entropy = String.IsNullOrEmpty(optionalEntropy) ? null : Encoding.UTF8.GetBytes(optionalEntropy);
            byte[] clearBytes = ProtectedData.Unprotect(encryptedBytes, entropy, scope);
            return Encoding.UTF8.GetString(clearBytes);
        }
    }
}
