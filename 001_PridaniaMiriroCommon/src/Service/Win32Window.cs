using System;
using System.Windows.Forms;

namespace Pridania.Miriro.Common.Service
{
    /// <summary>
    /// A host window known by its handle, as owner of the add-in's dialogs
    /// </summary>
    public class Win32Window : IWin32Window
    {
        public Win32Window(IntPtr handle)
        {
            Handle = handle;
        }

        public IntPtr Handle { get; }
    }
}
