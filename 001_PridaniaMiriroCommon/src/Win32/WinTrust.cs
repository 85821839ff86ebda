/*
 * Asks Windows' WinVerifyTrust whether a file carries a trusted Authenticode signature. The
 * managed file description is copied into unmanaged memory, the trust data points to that copy,
 * and the block is freed again once the call returns. The structs mirror the native layouts field
 * by field, so their field order and types must stay as they are.
 */
using System;
using System.Runtime.InteropServices;

namespace Pridania.Miriro.Common.Win32
{
    /// <summary>
    /// Wrapper of the wintrust.dll function used by the add-ins
    /// </summary>
    public static class WinTrust
    {
        private const int WTD_UI_NONE = 2;
        private const int WTD_CHOICE_FILE = 1;
        private static readonly Guid WINTRUST_ACTION_GENERIC_VERIFY_V2 = new Guid("00AAC56B-CD44-11d0-8CC2-00C04FC295EE");

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct WINTRUST_FILE_INFO
        {
            public int cbStruct;
            public string pcwszFilePath;
            public IntPtr hFile;
            public IntPtr pgKnownSubject;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct WINTRUST_DATA
        {
            public int cbStruct;
            public IntPtr pPolicyCallbackData;
            public IntPtr pSIPClientData;
            public int dwUIChoice;
            public int fdwRevocationChecks;
            public int dwUnionChoice;
            public IntPtr pFile;
            public int dwStateAction;
            public IntPtr hWVTStateData;
            public IntPtr pwszURLReference;
            public int dwProvFlags;
            public int dwUIContext;
            public IntPtr pSignatureSettings;
        }

        [DllImport("wintrust.dll", CharSet = CharSet.Unicode)]
        private static extern int WinVerifyTrust(IntPtr hwnd, [MarshalAs(UnmanagedType.LPStruct)] Guid pgActionID, ref WINTRUST_DATA pWVTData);

        /// <summary>
        /// True when the file has a valid Authenticode signature of a trusted publisher
        /// </summary>
        public static bool IsSignatureTrusted(string filePath)
        {
            // cbStruct carries the marshalled size, which the native side reads to tell which
            // layout of the struct it was given.
            var fileInfo = new WINTRUST_FILE_INFO { cbStruct = Marshal.SizeOf(typeof(WINTRUST_FILE_INFO)), pcwszFilePath = filePath };
            var file = Marshal.AllocHGlobal(fileInfo.cbStruct);
            try
            {
                // The path string is marshalled into the block here; DestroyStructure in the
                // finally block releases it before FreeHGlobal releases the block.
                Marshal.StructureToPtr(fileInfo, file, false);
                var data = new WINTRUST_DATA { cbStruct = Marshal.SizeOf(typeof(WINTRUST_DATA)), dwUIChoice = WTD_UI_NONE, dwUnionChoice = WTD_CHOICE_FILE, pFile = file };
                // WTD_UI_NONE keeps the check from showing any dialog; every nonzero result,
                // whether an error or an untrusted signature, gives false.
                return WinVerifyTrust(IntPtr.Zero, WINTRUST_ACTION_GENERIC_VERIFY_V2, ref data) == 0;
            }
            finally
            {
                Marshal.DestroyStructure(file, typeof(WINTRUST_FILE_INFO));
                Marshal.FreeHGlobal(file);
            }
        }
    }
}
