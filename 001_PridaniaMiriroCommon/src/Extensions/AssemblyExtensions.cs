using System;
using System.Reflection;

namespace Pridania.Miriro.Common.Extensions
{
    public static class AssemblyExtensions
    {
        /// <summary>
        /// Der einfache Name der Assembly (z.B. "Pridania.Miriro.Common"), das Präfix ihrer eingebetteten Ressourcen
        /// </summary>
        public static string AssemblyName(this Assembly assembly)
        {
            return assembly.GetName().Name;
        }

        /// <summary>
        /// Die Version der Assembly
        /// </summary>
        public static Version AssemblyVersion(this Assembly assembly)
        {
            return assembly.GetName().Version;
        }
    }
}
