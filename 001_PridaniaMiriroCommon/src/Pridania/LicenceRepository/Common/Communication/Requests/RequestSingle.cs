/*
 * Base for requests that produce one typed result. The constructor sets the URL from
 * RestEnvironment and the endpoint to the concrete class name, and Request simply runs the
 * subclass's Execute.
 */
using Pridania.LicenceRepository.Common.Data;

namespace Pridania.LicenceRepository.Common.Communication.Requests
{
    public abstract class RequestSingle<T> where T : DataResponseObject
    {
        protected abstract ResultSingle<T> Execute();

        public RequestSingle()
        {
            Url = RestEnvironment.Url;
            EndPoint = GetType().Name;
        }

        public string Url { get; protected set; }

        public string EndPoint { get; protected set; }

        public virtual ResultSingle<T> Request()
        {
            return Execute();
        }
    }
}
