using System;
using System.Collections.Generic;
using System.IO;
using Pridania.Miriro.Common.Utils;

namespace Pridania.Miriro.Common.Extensions
{
    public static class DirectoryExtensions
    {
        /// <summary>
        /// Deletes the directory with all its content.
        /// </summary>
        /// <param name="path">The directory to delete.</param>
        /// <param name="throwOnError">False to log a failure instead of raising it.</param>
        public static void DeleteDirectory(string path, bool throwOnError)
        {
            Execute.Call(() => Directory.Delete(path, true),
                throwOnError ? Execute.CatchMode.Throw : Execute.CatchMode.CatchAndLogError);
        }

        /// <summary>
        /// Finds the files of the folder and its subfolders that have one of the given extensions (".mlib") or match one of the given patterns ("*.pptx").
        /// </summary>
        /// <param name="folder">The folder to search.</param>
        /// <param name="extensionsOrPatterns">Extensions or search patterns.</param>
        /// <returns>
        /// Key: the file name without extension, relative to <paramref name="folder"/> (e.g. "Sub\Item"); value: the full path of the file.
        /// Empty if the folder does not exist.
        /// </returns>
        public static Dictionary<string, string> GetFilesWithoutExtensions(this string folder, params string[] extensionsOrPatterns)
        {
            var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (!Directory.Exists(folder))
            {
                return result;
            }

            var folderPath = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            foreach (var extensionOrPattern in extensionsOrPatterns)
            {
                var pattern = extensionOrPattern.IndexOfAny(new[] { '*', '?' }) >= 0
                    ? extensionOrPattern
                    : "*" + (extensionOrPattern.StartsWith(".") ? extensionOrPattern : "." + extensionOrPattern);

                foreach (var file in Directory.EnumerateFiles(folderPath, pattern, SearchOption.AllDirectories))
                {
                    var relativePath = file.Substring(folderPath.Length);
                    result[Path.ChangeExtension(relativePath, null)] = file;
                }
            }

            return result;
        }

        /// <summary>
        /// Checks whether files can be written into the folder, by creating and removing a probe file.
        /// </summary>
        /// <returns>true if the folder exists and no file can be created in it.</returns>
        public static bool IsReadonly(this string folder)
        {
            if (!Directory.Exists(folder))
            {
                return false;
            }

            var result = true;
            var probeFile = Path.Combine(folder, Guid.NewGuid().ToString("N") + ".tmp");
            Execute.Call(() =>
            {
                using (File.Create(probeFile, 1, FileOptions.DeleteOnClose))
                {
                }
                result = false;
            }, Execute.CatchMode.CatchDoNothing);

            return result;
        }
    }
}
