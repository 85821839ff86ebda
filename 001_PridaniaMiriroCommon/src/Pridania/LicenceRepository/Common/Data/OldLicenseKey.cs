namespace Pridania.LicenceRepository.Common.Data
{
    /// <summary>
    /// Licence key in the old format: five groups of five characters separated by dashes (29 characters)
    /// </summary>
    public class OldLicenseKey : LicenseKey
    {
        public const char GroupSeparator = '-';

        public OldLicenseKey(string key) : base(key)
        {
        }

        /// <summary>
        /// The character groups of the key
        /// </summary>
        public string[] Groups
        {
            get
            {
                return Text.Split(GroupSeparator);
            }
        }
    }
}
