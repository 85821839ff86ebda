using System;

namespace Pridania.LicenceRepository.Common.Attributes
{
    /// <summary>
    /// Marks a property of a <see cref="Data.DataRequestObject"/> as part of the message sent to the licence server.
    /// Only marked properties are written to and read from xml.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class RequestCommunicationAttribute : Attribute
    {
        public RequestCommunicationAttribute(RequestCommunicationMode mode)
        {
            Mode = mode;
        }

        /// <summary>
        /// Transmission mode of the property
        /// </summary>
        public RequestCommunicationMode Mode { get; private set; }
    }
}
