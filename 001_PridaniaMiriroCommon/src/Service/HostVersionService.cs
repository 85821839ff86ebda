/*
 * Holds a host version string fixed at construction; only the class itself can change it.
 */
using System;
namespace Pridania.Miriro.Common.Service
{
    public class HostVersionService
    {
        public HostVersionService(string version)
        {
            Version = version;
        }

        public string Version { get; private set; }
    }
}
