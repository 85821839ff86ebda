/*
 * Reads or extracts an assembly's embedded manifest resources. Unless the name is marked fully
 * qualified, it is prefixed with the assembly's name and a dot.
 */
using System.IO;
using System.Reflection;
using En = Pridania.Miriro.Common.Utils.NotLocalizedEnumerations;

namespace Pridania.Miriro.Common.Extensions
{
    public static class ResourceExtensions
    {
        /// <summary>
        /// File.Create creates or overwrites the destination file, and the resource stream is then
        /// copied into it.
        /// </summary>
        public static void ExportResourceFile(this Assembly assembly, string resourceName, string destinationPath,
            bool isFullQualifiedPath)
        {
            
            if (!isFullQualifiedPath)
            {
                resourceName = $"{assembly.AssemblyName()}.{resourceName}";
            }
            
            using (var resourceStream = assembly.GetManifestResourceStream(resourceName))
            using (var fileStream = System.IO.File.Create(destinationPath))
            {
                resourceStream.CopyTo(fileStream);
            }
        }

        /// <summary>
        /// Reads the whole resource as text with StreamReader's default encoding detection. An
        /// unknown name gives a null stream, and an IOException is thrown instead.
        /// </summary>
        public static string ReadResourceText(this Assembly value, string resourceName, bool isFullQualifiedPath)
        {
            
            if (!isFullQualifiedPath)
            {
                resourceName = $"{value.AssemblyName()}.{resourceName}";
            }
            
            string result = null;
            using (Stream stream = value.GetManifestResourceStream(resourceName))
            {
                if (stream != null)
                {
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        result = reader.ReadToEnd();
                    }
                }
                else
                {
                    throw new IOException(ErrorMessages.ResourceExtensions.FileNotFound);
                }
            }

            return result;
        }
    }
}
