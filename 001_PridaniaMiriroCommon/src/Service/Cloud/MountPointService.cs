/*
 * Reads cloud sync roots from the registry and answers which root a URL or local path belongs to.
 * GetAllMountPoints gets a RegistryService from the factory and walks the current-user hive, then
 * the local-machine hive, through GetVfsMappings, which passes each provider key to
 * GetProviderMountPoints. GetRootPath and GetMountPoint reread the registry on every call and
 * filter the combined list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pridania.Miriro.Common.Service.Registry;

namespace Pridania.Miriro.Common.Service.Cloud
{
    public class MountPointService
    {
        /// <summary>
        /// Relative to a hive root, each subkey here is a provider and each subkey below a provider
        /// is one sync root.
        /// </summary>
        private static readonly string RelativePathToSyncPaths = @"Software\SyncEngines\Providers";
        private static readonly string SyncRootManagerLocalPath = "MountPoint";
        private static readonly string SyncRootManagerUrlNamespace = "UrlNamespace";

        public IEnumerable<MountPoint> GetAllMountPoints()
        {
            var vfsHandler = PridaniaFactory.GetCreateInstance<RegistryService>();
            var vfsFromCurrentUser = GetVfsMappings(vfsHandler.GetCurrentUser());
            vfsFromCurrentUser.AddRange(GetVfsMappings(vfsHandler.GetLocalMachine()));
            // Distinct relies on MountPoint's own equality; current-user entries stay ahead of
            // local-machine ones, so they win GetMountPoint's first-match pick.
            return vfsFromCurrentUser.Distinct().ToArray();
        }

        public IEnumerable<MountPoint> GetRootPath(Uri uri)
        {
            return GetAllMountPoints().Where(m => uri.ToString().Contains(m.UrlNamespace)).ToList();
        }

        public MountPoint GetMountPoint(Uri localUri)
        {
            // The first prefix match wins, and StartsWith compares strings, so C:\CS is also a
            // prefix of C:\CSA\x.
            return GetAllMountPoints().ToList().FirstOrDefault(m => localUri.LocalPath.StartsWith(m.LocalPath));
        }

        private List<MountPoint> GetVfsMappings(RegistryKey vfsHandler)
        {
            var mountPoints = new List<MountPoint>();
            RegistryKey providerSubkey = vfsHandler.OpenSubKey(RelativePathToSyncPaths);
            if (providerSubkey == null)
            {
                // no cloud storage is present
                return mountPoints;
            }

            foreach (string providerSubkeyName in providerSubkey.GetSubKeyNames())
            {
                RegistryKey subkey = providerSubkey.OpenSubKey(providerSubkeyName);
                if (subkey == null) {
                    continue;
                }

                mountPoints.AddRange(GetProviderMountPoints(subkey));
            }
            return mountPoints;
        }

        public virtual IEnumerable<MountPoint> GetProviderMountPoints(RegistryKey providerSubKey)
        {
            var mappings = new List<MountPoint>();
            foreach (string subKeyName in providerSubKey.GetSubKeyNames())
            {
                var subkey = providerSubKey.OpenSubKey(subKeyName);
                var localPath = subkey?.GetValue(SyncRootManagerLocalPath);
                var urlNamespace = subkey?.GetValue(SyncRootManagerUrlNamespace);

                // A subkey that can't be opened gives null for both values and is skipped, as is a
                // root with either value empty.
                if (!string.IsNullOrEmpty(localPath) && !string.IsNullOrEmpty(urlNamespace))
                {
                    mappings.Add(new MountPoint(localPath, urlNamespace));
                }
            }
            return mappings;
        }
    }
}
