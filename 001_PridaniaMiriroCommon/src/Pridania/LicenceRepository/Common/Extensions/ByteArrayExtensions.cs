using System;

namespace Pridania.LicenceRepository.Common.Extensions
{
    public static class ByteArrayExtensions
    {
        /// <summary>
        /// Returns a copy of the array, so a request does not share its bytes with the caller
        /// </summary>
        public static byte[] CopyBytes(this byte[] input)
        {
            if (input == null)
            {
                return null;
            }

            var result = new byte[input.Length];
            Array.Copy(input, result, input.Length);
            return result;
        }
    }
}
