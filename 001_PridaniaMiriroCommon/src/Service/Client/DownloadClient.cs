using System;
using System.IO;
using System.Net;

namespace Pridania.Miriro.Common.Service.Client
{
    /// <summary>
    /// Downloads text and files from the vendor's web server
    /// </summary>
    public static class DownloadClient
    {
        /// <summary>
        /// Reads the text at the address
        /// </summary>
        public static string DownloadString(string url, int timeoutMilliseconds)
        {
            var request = CreateRequest(url, timeoutMilliseconds);
            using (var response = request.GetResponse())
            using (var stream = response.GetResponseStream())
            using (var reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// Saves the file at the address to the file path, creating its folder where missing
        /// </summary>
        public static void DownloadFile(string url, string filePath, int timeoutMilliseconds)
        {
            var folder = Path.GetDirectoryName(filePath);
            if (!string.IsNullOrEmpty(folder) && !Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }

            var request = CreateRequest(url, timeoutMilliseconds);
            using (var response = request.GetResponse())
            using (var stream = response.GetResponseStream())
            using (var file = File.Create(filePath))
            {
                stream.CopyTo(file);
            }
        }

        private static WebRequest CreateRequest(string url, int timeoutMilliseconds)
        {
            if (string.IsNullOrWhiteSpace(url))
            {
                throw new ArgumentNullException(nameof(url));
            }

            var request = WebRequest.Create(url);
            request.Method = "GET";
            request.Timeout = timeoutMilliseconds;
            return request;
        }
    }
}
