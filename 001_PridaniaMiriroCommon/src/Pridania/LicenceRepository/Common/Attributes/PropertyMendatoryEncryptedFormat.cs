namespace Pridania.LicenceRepository.Common.Attributes
{
    /// <summary>
    /// Xml format that marks an encrypted property of a request: the property element carries the attribute
    /// <see cref="PropertyMandatory"/> with the value <see cref="Encrypted"/>.
    /// </summary>
    public static class PropertyMendatoryEncryptedFormat
    {
        private const string ModeAttributeName = "Mode";
        private const string EncryptedValue = "Encrypted";

        /// <summary>
        /// Name of the xml attribute holding the transmission mode
        /// </summary>
        public static string PropertyMandatory()
        {
            return ModeAttributeName;
        }

        /// <summary>
        /// Value of the xml attribute for an encrypted property
        /// </summary>
        public static string Encrypted()
        {
            return EncryptedValue;
        }
    }
}
