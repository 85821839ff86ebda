// Stand-in for MouseKeyboardActivityMonitor's global mouse hook: there is no mouse device here, so no hook is installed and the events never fire.
using System;
using System.Windows.Forms;
using MouseKeyboardActivityMonitor.WinApi;

namespace MouseKeyboardActivityMonitor
{
    public class MouseHookListener : IDisposable
    {
        public MouseHookListener(Hooker hooker)
        {
        }

        public bool Enabled { get; set; }

#pragma warning disable CS0067 // no mouse here raises them
        public event MouseEventHandler MouseDown;

        public event MouseEventHandler MouseUp;

        public event MouseEventHandler MouseMove;
#pragma warning restore CS0067

        public void Dispose()
        {
            Enabled = false;
        }
    }
}
