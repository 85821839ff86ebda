using System;
using Microsoft.Win32;

namespace Pridania.Miriro.Common.Env
{
    /// <summary>
    /// Identifies this machine and user towards the licence server
    /// </summary>
    public static class MachineIdentity
    {
        private const string CryptographyKey = @"SOFTWARE\Microsoft\Cryptography";
        private const string MachineGuidValue = "MachineGuid";

        /// <summary>
        /// Hash over the machine id, machine name and user name. Stays the same as long as the add-in runs for the same user on the same machine.
        /// </summary>
        public static string Fingerprint()
        {
            var identity = string.Join("|", MachineId(), Environment.MachineName, Environment.UserDomainName, Environment.UserName);
            return Security.Security.GetHashString(identity);
        }

        /// <summary>
        /// The id Windows gives the machine at installation, or the machine name where there is none
        /// </summary>
        public static string MachineId()
        {
            try
            {
                using (var key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).OpenSubKey(CryptographyKey, false))
                {
                    var value = key?.GetValue(MachineGuidValue) as string;
                    if (!string.IsNullOrWhiteSpace(value))
                    {
                        return value;
                    }
                }
            }
            catch (Exception)
            {
                // no access to the registry, fall back to the machine name
            }
            return Environment.MachineName;
        }
    }
}
