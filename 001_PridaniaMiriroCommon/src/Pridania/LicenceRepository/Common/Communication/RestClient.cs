/*
 * Posts an XML request to the configured URL and endpoint and turns the reply into a typed result.
 * Post fills in missing session and crypto services from RestEnvironment, wraps the session and
 * the encrypted request in one root element, and sends it. AnalyseResponse rejects error replies
 * before an OK body is decoded and parsed into TResponse.
 */
using System;
using System.Net;
using System.Xml.Linq;
using Pridania.LicenceRepository.Common.Communication.Extensions;
using Pridania.LicenceRepository.Common.Data;
using Pridania.LicenceRepository.Common.Services;
using Pridania.Miriro.Common.Properties;

namespace Pridania.LicenceRepository.Common.Communication
{
    public class RestClient<TRequest, TResponse> : RestAnalyzeResponse
        where TRequest : DataRequestObject
        where TResponse : DataResponseObject
    {
        public RestClient(TRequest request, string url, string endPoint)
        {
            Request = request;
            // A blank URL falls back to the licence activation URI from the application settings.
            Url = string.IsNullOrWhiteSpace(url) ? Settings.Default.LicenceActivationUri : url;
            EndPoint = endPoint;
        }

        public TRequest Request { get; private set; }

        public string Url { get; private set; }

        public string EndPoint { get; private set; }

        public ResultSingle<TResponse> Post(SessionToken session = null, AsymetricEncryptionService encryption = null, SymetricDecryptionService decryption = null)
        {
            if (session == null)
            {
                session = RestEnvironment.Session;
            }
            if (encryption == null)
            {
                encryption = RestEnvironment.Encrpytion;
            }
            if (decryption == null)
            {
                decryption = RestEnvironment.Decryption;
            }
            ResultSingle<TResponse> result = null;
            HttpWebResponse response = null;
            try
            {
                // The default proxy gets the current user's credentials before each request is
                // created.
                WebRequest.DefaultWebProxy.Credentials = CredentialCache.DefaultCredentials;
                WebRequest request = WebRequestExtensions.CreatePostRequest(Url, EndPoint);
                XElement root = new XElement("<request-root>");
                if (session != null)
                {
                    root.Add(session.ToXElement(null));
                }
                if (Request != null)
                {
                    root.Add(Request.ToXElement(encryption));
                }
                request.WriteXElement(root, string.Empty);
                response = request.GetHttpWebResponse();
            }
            catch (Exception ex)
            {
                // Any failure while building, sending or awaiting the request is rethrown as a
                // RestException that holds the original exception.
                throw new RestException("<request-failed>", ex);
            }
            if (AnalyseResponse(response))
            {
                // A missing response is not an error here: the result is built with a null
                // response and no data.
                result = new ResultSingle<TResponse>(EndPoint, response);
                return result;
            }
            if (response.StatusCode == HttpStatusCode.OK)
            {
                try
                {
                    TResponse data = default(TResponse);
                    // The body is unquoted and Base64-decoded to UTF-8 XML; reading it also closes
                    // the response.
                    string text = response.ReadTextAndEnquote(HttpWebResponseExtensions.EncodingOptions.Base64ToUtf8);
                    if (!string.IsNullOrWhiteSpace(text))
                    {
                        XElement element = XElement.Parse(text);
                        // TResponse must have a constructor taking the parsed element and the
                        // decryption service; a blank body leaves the data null.
                        data = (TResponse)Activator.CreateInstance(typeof(TResponse), new object[] { element, decryption });
                    }
                    result = new ResultSingle<TResponse>(EndPoint, response, data);
                }
                catch (Exception ex)
                {
                    response.Dispose();
                    throw new RestException("<response-invalid>", ex);
                }
            }
            else if (response != null)
            {
                HttpStatusCode statusCode = response.StatusCode;
                response.Close();
                // Any status other than OK closes the response and throws with that status in the
                // message.
                throw new RestException(string.Format("<unexpected-status>", statusCode));
            }
            return result;
        }
    }
}
