using System;
using System.IO;
using System.Text;

namespace Pridania.Miriro.Common.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// Text of a float that is not a number
        /// </summary>
        public const string NaN = "NaN";

        /// <summary>
        /// Vergleicht zwei Strings ohne Groß-/Kleinschreibung, auch wenn einer oder beide null sind
        /// </summary>
        public static bool EqualsIgnoreCaseSafe(this string value, string other)
        {
            return string.Equals(value, other, StringComparison.OrdinalIgnoreCase);
        }

        public static bool StartsWithIgnoreCase(this string value, string begin)
        {
            return value.StartsWith(begin, StringComparison.OrdinalIgnoreCase);
        }

        public static bool EndsWithIgnoreCase(this string value, string end)
        {
            return value.EndsWith(end, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Prüft ob der Text gesucht enthalten ist; ein leerer Suchtext ist in jedem Text enthalten
        /// </summary>
        public static bool ContainsIgnoreCase(this string value, string search)
        {
            return string.IsNullOrEmpty(search) || value.IndexOf(search, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        public static bool IsNullOrEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }

        /// <summary>
        /// Entfernt den gegebenen Anfang, falls der Text damit beginnt
        /// </summary>
        public static string StripBegin(this string value, string begin)
        {
            return value.StartsWith(begin, StringComparison.Ordinal) ? value.Substring(begin.Length) : value;
        }

        /// <summary>
        /// Ersetzt Zeilenumbrüche durch ein Leerzeichen, damit der Text einzeilig ist
        /// </summary>
        public static string RemoveNewLine(this string value)
        {
            return value.Replace("\r\n", " ").Replace('\n', ' ').Replace('\r', ' ');
        }

        public static string[] SplitByColon(this string value)
        {
            return value.Split(':');
        }

        public static string[] SplitByUnderscore(this string value)
        {
            return value.Split('_');
        }

        /// <summary>
        /// Teilt den Text an Windows-Zeilenumbrüchen (\r\n) in seine nicht leeren Zeilen
        /// </summary>
        public static string[] SplitByNewLineWithR(this string value)
        {
            return value.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// Prüft ob der Text eine absolute http(s) Adresse ist
        /// </summary>
        public static bool IsUrl(this string value)
        {
            Uri uri;
            return Uri.TryCreate(value, UriKind.Absolute, out uri)
                   && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }

        /// <summary>
        /// Prüft ob der Pfad ein UNC-Pfad ist (\\server\share\...)
        /// </summary>
        public static bool IsUnc(this string path)
        {
            Uri uri;
            return Uri.TryCreate(path, UriKind.Absolute, out uri) && uri.IsUnc;
        }

        /// <summary>
        /// Gibt den vollständigen, normalisierten Dateipfad ohne abschließendes Trennzeichen zurück
        /// </summary>
        public static string NormalizeAbsoluteFilePath(this string path)
        {
            var fullPath = Path.GetFullPath(path);
            var root = Path.GetPathRoot(fullPath);
            return fullPath.Length > root.Length
                ? fullPath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
                : fullPath;
        }

        /// <summary>
        /// Kodiert den Text (UTF-8) als Base64
        /// </summary>
        public static string Base64Encode(this string value)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(value));
        }

        /// <summary>
        /// Wandelt einen Dateinamen aus einer Web-Adresse (z.B. "Mein%20Bericht.xlsx") in den lesbaren Dateinamen
        /// </summary>
        public static string ConvertHTMLFileName(this string fileName)
        {
            return Uri.UnescapeDataString(fileName);
        }

        /// <summary>
        /// Der Text mit kleinem ersten Buchstaben, z.B. "FormatRules" -> "formatRules"
        /// </summary>
        public static string LowercaseFirstChar(this string value)
        {
            return string.IsNullOrEmpty(value) ? value : char.ToLowerInvariant(value[0]) + value.Substring(1);
        }

        /// <summary>
        /// Liest den Text als XML-Element; null, wenn er leer oder kein XML ist
        /// </summary>
        public static System.Xml.Linq.XElement TryParse(this string value)
        {
            try
            {
                return string.IsNullOrWhiteSpace(value) ? null : System.Xml.Linq.XElement.Parse(value);
            }
            catch (System.Xml.XmlException)
            {
                return null;
            }
        }
    }
}
