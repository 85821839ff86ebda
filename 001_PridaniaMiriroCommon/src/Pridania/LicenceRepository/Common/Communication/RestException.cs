using System;

namespace Pridania.LicenceRepository.Common.Communication
{
    /// <summary>
    /// Raised when the licence server could not be reached or answered with an error
    /// </summary>
    public class RestException : Exception
    {
        /// <summary>
        /// For errors with no underlying exception; the text becomes Message as given.
        /// </summary>
        public RestException(string message) : base(message)
        {
        }

        /// <summary>
        /// Keeps the underlying exception as InnerException.
        /// </summary>
        public RestException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Error reported by the licence server in its response headers
        /// </summary>
        public RestException(string errorCode, string errorMessage, string errorDetails, string errorSource)
            : base(string.IsNullOrWhiteSpace(errorMessage) ? errorCode : errorCode + ": " + errorMessage)
        {
        }
    }
}
