/*
 * Creates a WinForms control on the constructing thread so that actions from other threads can be
 * marshaled onto that thread through Invoke. An exception from Invoke is rethrown only when a
 * ShutdownService is registered and not shut down; otherwise it is dropped. After Dispose, Invoke
 * does nothing.
 */
using Pridania.Miriro.Common.Logging;
using System;
using System.Windows.Forms;

namespace Pridania.Miriro.Common.Service
{
    public class InvokerService : IDisposable
    {
        private Control control;

        public InvokerService()
        {
            control = new Control();
            control.CreateControl();
        }

        public IWin32Window Window => control;

        /// <summary>
        /// Reports whether the control still exists and has a window handle, which Invoke needs.
        /// </summary>
        public bool Ready => control != null && control.IsHandleCreated;

        public void Invoke(Action method)
        {
            try
            {
                // Control.Invoke blocks the caller until the action has run on the control's
                // thread.
                control?.Invoke(method);
            }
            catch (Exception)
            {
                var shutdownService = PridaniaFactory.TryGetInstance<ShutdownService>();
                if (shutdownService != null && shutdownService.IsShutdown == false)
                {
                    throw;
                }
            }
        }

        public void Dispose()
        {
            if (control != null)
            {
                control.Dispose();
                control = null;
            }
        }
    }
}
