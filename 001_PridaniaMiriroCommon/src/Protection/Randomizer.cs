using System;
using System.Security.Cryptography;
using System.Text;

namespace Pridania.Miriro.Common.Protection
{
    /// <summary>
    /// A helper class to create random strings for encryption purposes.
    /// </summary>
    public static class Randomizer
    {
        /// <summary>
        /// Randomizes a string using an operating system-specific RNGCryptoServiceProvider.
        /// </summary>
        /// <returns>Base64 string of 32 Byte data.</returns>
        public static String RandomString()
        {
            // 32 random bytes encode to 44 Base64 characters, ending in one '=' pad.
            Byte[] result = new Byte[32];
            using (RNGCryptoServiceProvider provider = new RNGCryptoServiceProvider())
            {
                provider.GetBytes(result);
                return Convert.ToBase64String(result);
            }
        }

    }
}
