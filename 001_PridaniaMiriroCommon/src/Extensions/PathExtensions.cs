using System;
using System.IO;

namespace Pridania.Miriro.Common.Extensions
{
    public static class PathExtensions
    {
        /// <summary>
        /// Return Invaild File Name Chars
        /// </summary>
        /// <see cref="https://msdn.microsoft.com/en-us/library/system.io.path.getinvalidpathchars(v=vs.110).aspx" />
        /// <returns></returns>
        public static string InvalidFileNameChars()
        {
            // Fixed list of nine characters. Unlike Path.GetInvalidFileNameChars, it has no
            // control characters.
            return "\"\\/:*?<>|";
        }

        /// <summary>
        /// Prüft ob der Name Zeichen enthält, die in einem Dateinamen nicht erlaubt sind
        /// </summary>
        public static bool ContainsInvalidCharacters(string fileName)
        {
            // Null or empty names give false.
            return !string.IsNullOrEmpty(fileName) && fileName.IndexOfAny(InvalidFileNameChars().ToCharArray()) >= 0;
        }

        /// <summary>
        /// Gibt den Pfad wieder ohne File Extension
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string WithoutExtension(this string path)
        {
            int index = 0;
            // The dot must come after the last separator, so "C:\my.dir\file" stays unchanged and
            // "a.tar.gz" becomes "a.tar". A null path throws.
            if ((index = path.LastIndexOf('.')) != -1 && index > path.LastIndexOfAny(new[] { '\\', '/' }))
            {
                return path.Substring(0, index);
            }
            return path;
        }
    }
}
