using System.IO;

namespace Pridania.Miriro.Common.Extensions.Xls
{
    public static class FilePathExtensions
    {
        /// <summary>
        /// Prüft ob der vollständige Dateipfad Zeichen enthält, die in Pfaden nicht erlaubt sind
        /// </summary>
        public static bool ContainsInvalidCharacters(this string fullName)
        {
            return fullName.IndexOfAny(Path.GetInvalidPathChars()) >= 0;
        }
    }
}
