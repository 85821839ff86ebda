namespace Pridania.LicenceRepository.Common.Attributes
{
    /// <summary>
    /// How a property of a response is transmitted from the licence server
    /// </summary>
    public enum ResponseCommunicationMode
    {
        /// <summary>
        /// Plain text (byte arrays as base64)
        /// </summary>
        Default = 0,

        /// <summary>
        /// Encrypted with the symetric pass and salt the client sent along with its request
        /// </summary>
        Encrypted = 1
    }
}
