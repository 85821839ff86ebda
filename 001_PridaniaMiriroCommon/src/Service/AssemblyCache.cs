/*
 * Finds loaded assemblies by simple name with a case-insensitive scan of the current AppDomain,
 * remembering hits in a dictionary keyed by the exact requested string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Pridania.Miriro.Common.Service
{
    public class AssemblyCache
    {
        private Dictionary<string, Assembly> _cache = new Dictionary<string, Assembly>();

        private Dictionary<string, Assembly> Cache
        {
            get { return _cache; }
            set { _cache = value; }
        }

        public Assembly GetByName(string name)
        {
            if (Cache.ContainsKey(name)) {
                return Cache[name];
            }

            var assembly = AppDomain.CurrentDomain.GetAssemblies()
                .FirstOrDefault(a => a.GetName().Name.Equals(name, StringComparison.InvariantCultureIgnoreCase));

            // Misses are not cached, so a later call can find an assembly loaded since; the same
            // name in another casing scans again and adds a second key.
            if (assembly != null) {
                Cache[name] = assembly;
            }

            return assembly;
        }
    }
}
