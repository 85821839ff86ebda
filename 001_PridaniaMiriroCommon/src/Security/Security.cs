/*
 * Computes SHA-256 digests of strings: GetHash hashes the UTF-8 bytes into a 32-byte array, and
 * the GetHashString extension renders it as 64 uppercase hex characters.
 */
using System.Security.Cryptography;
using System.Text;

namespace Pridania.Miriro.Common.Security
{
    public static class Security
    {
        public static byte[] GetHash(string inputString)
        {
            using (HashAlgorithm algorithm = SHA256.Create())
                return algorithm.ComputeHash(Encoding.UTF8.GetBytes(inputString));
        }

        public static string GetHashString(this string inputString)
        {
            var sb = new StringBuilder();
            // "X2" pads each byte to two digits, e.g. 0x0A becomes "0A".
            foreach (byte b in GetHash(inputString))
                sb.Append(b.ToString("X2"));

            return sb.ToString();
        }
    }
}
