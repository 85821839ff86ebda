/*
 * Hands out the HKEY_CURRENT_USER and HKEY_LOCAL_MACHINE roots wrapped in RegistryKey, as starting
 * points for null-tolerant reads.
 */
using Microsoft.Win32;

namespace Pridania.Miriro.Common.Service.Registry
{
    public class RegistryService
    {
        public RegistryService()
        {
        }

        public RegistryKey GetCurrentUser()
        {
            return new RegistryKey(Microsoft.Win32.Registry.CurrentUser);
        }

        public RegistryKey GetLocalMachine()
        {
            return new RegistryKey(Microsoft.Win32.Registry.LocalMachine);
        }
    }
}
