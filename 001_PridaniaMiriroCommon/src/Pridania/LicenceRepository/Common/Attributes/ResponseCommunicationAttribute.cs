using System;

namespace Pridania.LicenceRepository.Common.Attributes
{
    /// <summary>
    /// Marks a property of a <see cref="Data.DataResponseObject"/> as part of the message received from the licence server.
    /// Only marked properties are written to and read from xml.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class ResponseCommunicationAttribute : Attribute
    {
        public ResponseCommunicationAttribute(ResponseCommunicationMode mode)
        {
            Mode = mode;
        }

        /// <summary>
        /// Transmission mode of the property
        /// </summary>
        public ResponseCommunicationMode Mode { get; private set; }
    }
}
