/*
 * Captures an assembly's simple name and version string once at construction; a null assembly
 * throws ArgumentNullException, and both values are read-only outside the class.
 */
using System;
using System.Reflection;

namespace Pridania.Miriro.Common.Service
{
    public class AddinVersionService
    {
        private string _name;
        private string _version;

        public AddinVersionService(Assembly assembly)
        {
            if (assembly == null) {
                throw new ArgumentNullException(nameof(assembly));
            }

            Name = assembly.GetName().Name;
            Version = assembly.GetName().Version.ToString();
        }

        public string Name {
            get { return _name; }
            private set { _name = value; }
        }

        public string Version {
            get { return _version; }
            private set { _version = value; }
        }
    }
}
