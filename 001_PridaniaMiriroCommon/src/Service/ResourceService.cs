/*
 * Finds embedded resources by name fragment across the loaded assemblies and opens them as streams
 * or parses them as XML.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Pridania.Miriro.Common.Service
{
    public class ResourceService
    {
        public ResourceService()
        {
        }

        public XElement LoadXElement(string name)
        {
            // Both the stream and the reader are disposed once the XML is parsed, so the returned
            // element is independent of them.
            using (var stream = Open(name))
            using (var reader = new StreamReader(stream))
            {
                return XElement.Load(reader);
            }
        }

        /// <summary>
        /// Takes, in each non-dynamic assembly, the first resource name containing the fragment;
        /// for example, "Config.xml" matches "App.Resources.Config.xml". It opens the first match
        /// found and throws when no assembly has one. The caller owns and must dispose the stream.
        /// </summary>
        public Stream Open(string name)
        {
            return AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => !a.IsDynamic)
                .ToDictionary(a => a, a => a.GetManifestResourceNames().FirstOrDefault(r => r.Contains(name)))
                .Where(a => !string.IsNullOrWhiteSpace(a.Value))
                .Select(a => a.Key.GetManifestResourceStream(a.Value))
                .FirstOrDefault() ?? throw new Exception($"Ressource with name {name} not found!");
        }
    }
}
