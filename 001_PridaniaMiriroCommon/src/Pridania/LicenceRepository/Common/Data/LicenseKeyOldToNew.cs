using System;

namespace Pridania.LicenceRepository.Common.Data
{
    /// <summary>
    /// Converts a licence key entered by the user to the new key format the licence server expects.
    /// It only rewrites the given key; whether the key is valid is decided by the licence server.
    /// </summary>
    public static class LicenseKeyOldToNew
    {
        public static string CreateNewKey(LicenseKey key)
        {
            if (key == null)
            {
                throw new ArgumentNullException(nameof(key));
            }

            var oldKey = key as OldLicenseKey;
            if (oldKey != null)
            {
                // old keys are case insensitive, the new format drops the group separators
                return string.Concat(oldKey.Groups).ToUpperInvariant();
            }

            return key.Text;
        }
    }
}
