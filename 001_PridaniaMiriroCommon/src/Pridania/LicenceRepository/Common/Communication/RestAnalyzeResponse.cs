/*
 * Checks an HTTP response before its body is used, turning a not-found status or an error reported
 * in response headers into a RestException.
 */
using System.Linq;
using System.Net;

namespace Pridania.LicenceRepository.Common.Communication
{
    public class RestAnalyzeResponse
    {
        public RestAnalyzeResponse()
        {
        }

        protected bool AnalyseResponse(HttpWebResponse response)
        {
            // Returns true only when there is no response at all; a response that passes the
            // checks returns false and stays open for the caller.
            bool isMissing = false;
            if (response != null)
            {
                if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    response.Dispose();
                    throw new RestException("<not-found-1>", "<not-found-2>", "<not-found-3>", "<not-found-4>");
                }
                string[] keys = response.Headers.AllKeys;
                string first = null;
                string second = null;
                string third = null;
                string fourth = null;
                // Header names are matched by exact string equality; an absent header leaves its
                // value null in the exception.
                if (keys.Any(key => key == "<header-1>"))
                {
                    first = response.GetResponseHeader("<header-1>");
                }
                if (keys.Any(key => key == "<header-2>"))
                {
                    second = response.GetResponseHeader("<header-2>");
                }
                if (keys.Any(key => key == "<header-3>"))
                {
                    third = response.GetResponseHeader("<header-3>");
                }
                if (keys.Any(key => key == "<header-4>"))
                {
                    fourth = response.GetResponseHeader("<header-4>");
                }
                // Only the first header decides whether to throw; the other three are passed along
                // even when empty, and the response is disposed before throwing.
                if (!string.IsNullOrWhiteSpace(first))
                {
                    response.Dispose();
                    throw new RestException(first, second, third, fourth);
                }
            }
            else
            {
                isMissing = true;
            }
            return isMissing;
        }
    }
}
