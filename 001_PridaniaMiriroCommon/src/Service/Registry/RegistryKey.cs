/*
 * Wraps a Win32 registry key so that a missing key behaves as an empty one. A null inner key
 * yields no subkey names, null values and further wrappers around null.
 */
using System.Collections.Generic;

namespace Pridania.Miriro.Common.Service.Registry
{
    public class RegistryKey
    {
        /// <summary>
        /// Microsoft. Win32. Registry key provided by native .net
        /// </summary>
        private readonly Microsoft.Win32.RegistryKey registryKey;

        public RegistryKey(Microsoft.Win32.RegistryKey registryKey)
        {
            this.registryKey = registryKey;
        }

        /// <summary>
        /// Always returns a wrapper, even when the subkey is absent, so chained OpenSubKey calls
        /// need no null checks.
        /// </summary>
        public RegistryKey OpenSubKey(string subKey)
        {
            var win32SubKey = registryKey?.OpenSubKey(subKey);
            return new RegistryKey(win32SubKey);
        }

        public IEnumerable<string> GetSubKeyNames()
        {
            return registryKey?.GetSubKeyNames() ?? new string[0];
        }

        public string GetValue(string keyName)
        {
            // The string cast throws InvalidCastException for a value that is not a string, such
            // as a DWORD.
            return (string)registryKey?.GetValue(keyName);
        }
    }
}
