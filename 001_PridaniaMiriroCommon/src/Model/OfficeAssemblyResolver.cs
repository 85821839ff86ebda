/*
 * Resolves interop assembly requests from the AssemblyCache by name prefix. Only requests starting
 * with "outlook" or "PowerPoint" are looked up. The cached assembly is returned only if it
 * contains a type whose name equals the requested name. Otherwise the result is null.
 */
using System;
using System.Reflection;
using Pridania.Miriro.Common.Service;

namespace Pridania.Miriro.Common.Model
{
    public class OfficeAssemblyResolver
    {
        public OfficeAssemblyResolver()
        {
        }

        public Assembly TryResolve(string assemblyName)
        {
            Assembly result = null;
            string assemblyNameSearch = null;

            // nameof gives only the last identifier, so this checks for the prefix "outlook" in
            // lower case. The PowerPoint check below uses "PowerPoint" with its original casing.
            if (assemblyName.StartsWith(nameof(Microsoft.Office.Interop.Outlook).ToLower()))
            {
                assemblyNameSearch = nameof(Microsoft.Office.Interop.Outlook);
            }
            else if (assemblyName.StartsWith(nameof(Microsoft.Office.Interop.PowerPoint)))
            {
                assemblyNameSearch = nameof(Microsoft.Office.Interop.PowerPoint);
            }

            if (!string.IsNullOrEmpty(assemblyNameSearch))
            {
                Assembly assembly = PridaniaFactory.GetInstance<AssemblyCache>().GetByName(assemblyNameSearch);
                // The requested name is also used as a type name. An assembly is found but
                // rejected when it has no type with that name.
                if(assembly != null && assembly.GetType(assemblyName) != null)
                {
                    result = assembly;
                }
            }

            return result;
        }
    }
}
