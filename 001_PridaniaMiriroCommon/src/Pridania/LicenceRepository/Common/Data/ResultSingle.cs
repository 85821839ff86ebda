using System.Net;
using Pridania.LicenceRepository.Common.Communication;

namespace Pridania.LicenceRepository.Common.Data
{
    /// <summary>
    /// Result of a request to the licence server holding one response object
    /// </summary>
    /// <typeparam name="T">Type of the response object</typeparam>
    public class ResultSingle<T> where T : DataResponseObject
    {
        private readonly T _data;

        /// <summary>
        /// Result without response data (no response received)
        /// </summary>
        public ResultSingle(string endPoint, HttpWebResponse response) : this(endPoint, response, null)
        {
        }

        public ResultSingle(string endPoint, HttpWebResponse response, T data)
        {
            EndPoint = endPoint;
            IsMissing = response == null;
            _data = data;
        }

        public string EndPoint { get; private set; }

        /// <summary>
        /// True when the licence server did not answer at all
        /// </summary>
        public bool IsMissing { get; private set; }

        /// <summary>
        /// The response object. Throws a <see cref="RestException"/> when the server sent none.
        /// </summary>
        public T Data
        {
            get
            {
                if (_data == null)
                {
                    throw new RestException(IsMissing
                        ? $"No response received from the licence server ({EndPoint})"
                        : $"Empty response received from the licence server ({EndPoint})");
                }
                return _data;
            }
        }
    }
}
