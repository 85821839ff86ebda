using System;
using Pridania.Miriro.Common.Os;

namespace Pridania.Miriro.Common.Win32
{
    /// <summary>
    /// Turns native handles into .NET objects
    /// </summary>
    public static class Change
    {
        /// <summary>
        /// The native object model (OBJID_NATIVEOM) of the given window, e.g. the Excel Window behind an EXCEL7 window, or null
        /// </summary>
        public static object COMToDotNetObject(IntPtr hWnd)
        {
            // Null when the window offers no native object model; otherwise needs a cast to the
            // host's type.
            return WindowInterop.GetNativeObject(hWnd);
        }
    }
}
