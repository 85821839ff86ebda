/*
 * Helpers for building and sending POST requests: joining a base URL and an endpoint, writing a
 * UTF-8 body with a content type, and getting the response without HTTP error statuses throwing.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Xml.Linq;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Logging;

namespace Pridania.LicenceRepository.Common.Communication.Extensions
{
    public static class WebRequestExtensions
    {
        public static WebRequest CreatePostRequest(string url, string endPoint)
        {
            if (string.IsNullOrWhiteSpace(url))
            {
                throw new ArgumentNullException("<url-argument>");
            }
            string address = url;
            // When the base ends with the separator, one leading separator is dropped from the
            // endpoint; otherwise one is added if the endpoint lacks it. A null endpoint leaves
            // the URL unchanged. For example, base "host" and endpoint "x" give host, separator,
            // x.
            if (address.EndsWith("<separator>"))
            {
                if (endPoint?.StartsWith("<separator>") == true)
                {
                    endPoint = endPoint.Substring(1);
                }
                address += endPoint;
            }
            else if (endPoint != null)
            {
                if (!endPoint.StartsWith("<separator>"))
                {
                    endPoint = "<separator>" + endPoint;
                }
                address += endPoint;
            }
            WebRequest request = WebRequest.Create(address);
            request.Method = "<post-method>";
            return request;
        }

        public static Stream WriteXElement(this WebRequest request, XElement element, string contentType = "")
        {
            return WriteUTF8Text(request, element.ToString(), contentType);
        }

        public static Stream WriteUTF8Text(this WebRequest request, string text, string contentType = "")
        {
            byte[] data = Encoding.UTF8.GetBytes(text);
            return WriteData(request, data, contentType);
        }

        public static Stream WriteData(this WebRequest request, byte[] data, string contentType = "")
        {
            if (string.IsNullOrWhiteSpace(contentType))
            {
                contentType = "<default-content-type>";
            }
            // Type and length are set before the request stream is opened, since WebRequest
            // rejects them afterwards; a blank type falls back to the default.
            request.ContentType = contentType;
            request.ContentLength = data.Length;
            Stream stream = request.GetRequestStream();
            stream.Write(data, 0, data.Length);
            stream.Close();
            // The returned stream has already been closed, so writing to it again fails.
            return stream;
        }

        public static HttpWebResponse GetHttpWebResponse(this WebRequest request)
        {
            try
            {
                return (HttpWebResponse)request.GetResponse();
            }
            catch (WebException ex)
            {
                PridaniaFactory.GetInstance<ILogger>().LogException(ex);
                // A WebException that carries a response, such as a 4xx or 5xx status, is logged
                // and its response returned for the caller to inspect; when no response arrived,
                // this returns null.
                return (HttpWebResponse)ex.Response;
            }
        }
    }
}
