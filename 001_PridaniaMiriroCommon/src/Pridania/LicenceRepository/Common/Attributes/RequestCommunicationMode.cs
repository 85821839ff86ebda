namespace Pridania.LicenceRepository.Common.Attributes
{
    /// <summary>
    /// How a property of a request is transmitted to the licence server
    /// </summary>
    public enum RequestCommunicationMode
    {
        /// <summary>
        /// Plain text (byte arrays as base64)
        /// </summary>
        Default = 0,

        /// <summary>
        /// Encrypted with the public key of the licence server
        /// </summary>
        Encrypted = 1
    }
}
