/*
 * Works with drive-letter paths on mapped network drives. IsOnMappedNetworkDrive compares a path
 * with the root names of drives of type Network, and NetworkDrivePathToUnc asks
 * WNetGetUniversalName in mpr for the UNC form. The two P/Invoke overloads differ only in the
 * buffer parameter: one marshals the struct directly, the other takes raw unmanaged memory for the
 * retry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Pridania.Miriro.Common.Extensions;

namespace Pridania.Miriro.Common.Service
{
    public class NetworkDriveApi
    {
        /// <summary>
        /// Win32 status codes of WNetGetUniversalName; ERROR_MORE_DATA means the buffer was too
        /// small and lpBufferSize now holds the size needed.
        /// </summary>
        protected const int NO_ERROR = 0;
        protected const int ERROR_MORE_DATA = 234;
        protected const int UNIVERSAL_NAME_INFO_LEVEL = 0x00000001;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        protected struct UNIVERSAL_NAME_INFO
        {
            [MarshalAs(UnmanagedType.LPTStr)]
            public string lpUniversalName;
        }
        [DllImport("mpr", CharSet = CharSet.Auto)]
        protected static extern int WNetGetUniversalName(string lpLocalPath, int dwInfoLevel,
            ref UNIVERSAL_NAME_INFO lpBuffer, ref int lpBufferSize);

        [DllImport("mpr", CharSet = CharSet.Auto)]
        protected static extern int WNetGetUniversalName(string lpLocalPath, int dwInfoLevel,
            IntPtr lpBuffer, ref int lpBufferSize);

        public virtual bool IsOnMappedNetworkDrive(string path)
        {
            // Drive names have the form "Z:\", so "z:\docs" matches a network Z: drive
            // case-insensitively; paths of two characters or fewer are rejected without listing
            // drives.
            return path.Length > 2 && MappedNetworkDrives().Any(dv => path.StartsWithIgnoreCase(dv.Name));
        }

        public virtual IEnumerable<DriveInfo> MappedNetworkDrives()
        {
            return DriveInfo.GetDrives().Where(drive => drive.DriveType == DriveType.Network);
        }

        public virtual string NetworkDrivePathToUnc(string path)
        {
            if (string.IsNullOrEmpty(path)) {
                return string.Empty;
            }
            // GetFullPath resolves a relative path against the current directory before the
            // drive-letter check.
            path = System.IO.Path.GetFullPath(path);
            if (!IsNetworkMapped(path)) {
                return string.Empty;
            }

            var universalNameInfo = new UNIVERSAL_NAME_INFO();
            // The first attempt offers only the struct's own size, one pointer; if that is too
            // small the API returns ERROR_MORE_DATA and sets bufferSize to what it needs.
            var bufferSize = Marshal.SizeOf(universalNameInfo);
            int apiRetVal = WNetGetUniversalName(path, UNIVERSAL_NAME_INFO_LEVEL, ref universalNameInfo, ref bufferSize);
            if (apiRetVal == ERROR_MORE_DATA) {
                IntPtr buffer = Marshal.AllocHGlobal(bufferSize);
                try {
                    // The retry fills unmanaged memory of the reported size, and PtrToStructure
                    // copies the string out before the finally block frees that memory.
                    apiRetVal = WNetGetUniversalName(path, UNIVERSAL_NAME_INFO_LEVEL, buffer, ref bufferSize);
                    if (apiRetVal == NO_ERROR) {
                        universalNameInfo = (UNIVERSAL_NAME_INFO) Marshal.PtrToStructure(buffer, typeof (UNIVERSAL_NAME_INFO));
                    }
                } finally {
                    Marshal.FreeHGlobal(buffer);
                }
            }

            if (apiRetVal == NO_ERROR) {
                return universalNameInfo.lpUniversalName;
            }

            // Any status other than NO_ERROR, from either call, yields an empty string.
            return string.Empty;
        }

        /// <summary>
        /// True only for the "X:\" drive-letter form, e.g. "c:\a" passes and "\\server\share"
        /// fails; the drive type is not queried.
        /// </summary>
        private static bool IsNetworkMapped(string path)
        {
            if (string.IsNullOrEmpty(path)) {
                return false;
            }

            var driveLetter = char.ToUpper(path[0]);
            return ('A' <= driveLetter && driveLetter <= 'Z') && (path[1] == Path.VolumeSeparatorChar) &&
                   (path[2] == Path.DirectorySeparatorChar);
        }
    }
}
