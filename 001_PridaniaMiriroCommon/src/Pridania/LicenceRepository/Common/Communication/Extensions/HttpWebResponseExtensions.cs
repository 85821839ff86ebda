/*
 * Reads the body of an HTTP response as text, optionally stripping enclosing quote markers and
 * decoding Base64 to UTF-8.
 */
using System;
using System.IO;
using System.Net;
using System.Text;

namespace Pridania.LicenceRepository.Common.Communication.Extensions
{
    public static class HttpWebResponseExtensions
    {
        public static string ReadTextAndEnquote(this HttpWebResponse response, EncodingOptions options)
        {
            string text = ReadText(response);
            // Each marker check removes a single character, from the start and from the end
            // respectively, and the two checks are independent.
            if (text.StartsWith("<quote>"))
            {
                text = text.Substring(1);
            }
            if (text.EndsWith("<quote>"))
            {
                text = text.Substring(0, text.Length - 1);
            }
            if (options == EncodingOptions.Base64ToUtf8)
            {
                // Invalid Base64 makes FromBase64String throw a FormatException, which reaches the
                // caller.
                byte[] bytes = Convert.FromBase64String(text);
                text = Encoding.UTF8.GetString(bytes);
            }
            return text;
        }

        public static string ReadText(this HttpWebResponse response)
        {
            string text = null;
            try
            {
                using (Stream stream = response.GetResponseStream())
                using (StreamReader reader = new StreamReader(stream))
                {
                    text = reader.ReadToEnd();
                }
            }
            finally
            {
                // The response is closed even when reading fails, so it cannot be read again after
                // this call.
                response.Close();
            }
            return text;
        }

        public enum EncodingOptions
        {
            None = 0,
            Base64ToUtf8 = 1,
        }
    }
}
