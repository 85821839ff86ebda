using System;
using System.IO;
using Pridania.Miriro.Common.Utils;

namespace Pridania.Miriro.Common.Extensions
{
    public static class FileExtensions
    {
        /// <summary>
        /// Attempts to delete the specified file. Do not raise an exception while failed.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        public static bool TryDeleteFile(this string fileName)
        {
            bool result = false;

            Execute.Call(
                () =>
                {
                    File.Delete(fileName);
                    // Set only after Delete returns, so an exception leaves false. A file that
                    // does not exist counts as success, since File.Delete does not throw for it.
                    result = true;
                }, Execute.CatchMode.CatchDoNothing);

            return result;
        }

        /// <summary>
        /// Attempts to move the specified file. Do not raise an exception while failed.
        /// </summary>
        public static bool TryMoveFile(string source, string destination)
        {
            var result = false;

            Execute.Call(
                () =>
                {
                    // Move throws if the destination already exists, which leaves false.
                    File.Move(source, destination);
                    result = true;
                }, Execute.CatchMode.CatchDoNothing);

            return result;
        }

        public static bool TryCopyFile(string source, string destination)
        {
            var result = false;

            Execute.Call(
                () =>
                    {
                        // Copy is called without overwrite, so an existing destination leaves
                        // false.
                        File.Copy(source, destination);
                        result = true;
                    }, Execute.CatchMode.CatchDoNothing);

            return result;
        }

        public static bool Exists(this string fileName)
        {
            var result = false;

            Execute.Call(
                () =>
                {
                    // A null or blank name gives false without touching the file system.
                    // Surrounding whitespace is trimmed before the check.
                    if (!string.IsNullOrWhiteSpace(fileName))
                        result = File.Exists(fileName.Trim());
                }, Execute.CatchMode.CatchDoNothing);

            return result;
        }

        public static bool NotEmptyButNotExists(string fileName)
        {
            var result = false;

            Execute.Call(
                () =>
                { 
                    // A null or blank name gives false, not true.
                    if (!string.IsNullOrWhiteSpace(fileName))
                        result = !File.Exists(fileName.Trim());
                }, Execute.CatchMode.CatchDoNothing);

            return result;
        }

        /// <summary>
        /// Gets a formatted version of the size of a particular file. Example: 2.55 MB
        /// </summary>
        /// <value>The size of the file as formatted string.</value>
        public static string FileSize(string fileName)
        {
            string[] sizes = { L10n.ByteSuffix, L10n.KiloByteSuffix, L10n.MegaByteSuffix, L10n.GigaByteSuffix, L10n.TetraByteSuffix };

            // Length throws for a missing file, and this runs outside Execute.Call. 2,674,000
            // bytes divided twice by 1024 gives about 2.55, shown with the megabyte suffix.
            double len = new FileInfo(fileName).Length;
            int order = 0;
            // The order is capped at the last suffix, so beyond it the value is not divided
            // further and can exceed 1024 in that unit.
            while (len >= 1024.0d && order + 1 < sizes.Length)
            {
                order++;
                len /= 1024.0d;
            }

            return string.Format(L10n.FileSizeDescriptionProvider, len, sizes[order]);
        }

        /// <summary>
        /// Checks whether <paramref name="fileName"/> is a valid file name.
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns>
        /// true, if <paramref name="fileName"/> is a valid file name, false otherwise
        /// </returns>
        public static bool IsValidFileName(string fileName)
        {
            return !string.IsNullOrWhiteSpace(fileName) && !PathExtensions.ContainsInvalidCharacters(fileName);
        }

        /// <summary>
        /// Creates the directory that the given file is to be placed in, if it does not exist yet.
        /// </summary>
        public static void CreateDirectoryByFile(this string fileName)
        {
            // A root path gives a null directory and a bare file name an empty one, and
            // CreateDirectory throws for both. An existing directory is left as is.
            Directory.CreateDirectory(Path.GetDirectoryName(fileName));
        }

        public static string GetDirectoryName(this string path)
        {
            return Path.GetFileName(path);
        }

        public static string AddExtension(this string fullName, string extension)
        {
            // The check ignores case, and extension must include its dot: "a.TXT" with ".txt"
            // stays unchanged.
            return !fullName.EndsWithIgnoreCase(extension) ? fullName + extension : fullName;
        }

        public static bool IsPathValidRootedLocal(this string pathString)
        {
            Uri pathUri;
            // A drive path such as C:\data parses as a file URI with no host, which counts as
            // loopback. A relative path fails to parse and gives false.
            return Uri.TryCreate(pathString, UriKind.Absolute, out pathUri)
                   && pathUri != null
                   && pathUri.IsLoopback;
        }
    }
}
