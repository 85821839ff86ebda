/*
 * Abstract source of the active window wrapper, its handle and the main window handle.
 */
using System;
using System.Windows.Forms;

namespace Pridania.Miriro.Common.Service
{
    public abstract class ActiveWindowService
    {
        public abstract IWin32Window Window();
        public abstract IntPtr Handle();
        public abstract IntPtr MainWindowHandle();
    }
}
