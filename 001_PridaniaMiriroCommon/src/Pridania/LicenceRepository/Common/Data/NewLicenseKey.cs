namespace Pridania.LicenceRepository.Common.Data
{
    /// <summary>
    /// Licence key in the new format, sent to the licence server as it is
    /// </summary>
    public class NewLicenseKey : LicenseKey
    {
        public NewLicenseKey(string key) : base(key)
        {
        }
    }
}
