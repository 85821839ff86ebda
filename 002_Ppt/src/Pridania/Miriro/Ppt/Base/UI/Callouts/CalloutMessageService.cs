using System;
using System.Runtime.InteropServices;

namespace Pridania.Miriro.Ppt.Base.UI.Callouts
{
    /// <summary>
    /// Diese Klasse kann zum Registrieren von eigenen Nachrichten verwendet werden, die von Windows als Message behandelt werden können.
    /// Wird eine solche Nachricht an das mit "AssignHandle" übergebene WindowHandle gesendet,
    /// dann wird das Event "Message" ausgelöst
    /// </summary>
    public class CalloutMessageService : IDisposable
    {
        /// <summary>
        /// Matches the comctl32 SUBCLASSPROC signature.
        /// </summary>
        public delegate int Win32SubClassProc(IntPtr hWnd, IntPtr msg, IntPtr wParam, IntPtr lParam, IntPtr uIdSubclass, IntPtr dwRefData);

        [DllImport("ComCtl32.dll", CharSet = CharSet.Auto)]
        private static extern int SetWindowSubclass(
                IntPtr hWnd,            // Handle to the window being subclassed
                Win32SubClassProc pfnSubclass,   // Pointer to the subclass procedure
                IntPtr uIdSubclass,     // ID of the subclass
                IntPtr dwRefData        // Reference data for the mgr
                );
        [DllImport("ComCtl32.dll", CharSet = CharSet.Auto)]
        private static extern int RemoveWindowSubclass(
                IntPtr hWnd,             // Handle to the window being unsubclassed      
                Win32SubClassProc pfnSubclass,  // Pointer to the subclass procedure
                IntPtr uIdSubclass       // ID of the subclass       
                );

        [DllImport("ComCtl32.dll", CharSet = CharSet.Auto)]
        private static extern int DefSubclassProc(IntPtr hWnd, IntPtr msg, IntPtr wParam, IntPtr lParam);


        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern uint RegisterWindowMessage(string lpString);

        /// <summary>
        /// Held in a field so the GC keeps the delegate alive while native code may call it.
        /// RemoveWindowSubclass needs the same delegate and id to find the subclass.
        /// </summary>
        private Win32SubClassProc _subProc;
        private uint _messageValueHandle;
        private bool _colonDetected;

        public CalloutMessageService(int hwnd)
        {
            _subProc = WndProc;

            // On version "12.0" nothing is hooked. Hwnd stays 0, so
            // CalloutService.WindowDeactivate never matches it and Dispose removes nothing.
            if (ThisAddIn.Singleton.ApplicationVersion != "12.0") {
                Hwnd = hwnd;
                IntPtr handle = new IntPtr(Hwnd);

                if (handle != IntPtr.Zero)
                {
                    // The same string always yields the same system-wide message id. Zero means
                    // registration failed, and then no hook is installed.
                    _messageValueHandle = RegisterWindowMessage("msoCBCustom0");
                    if (_messageValueHandle != 0)
                    {
                        //Handle zuweisung
                        AssignHandle(handle);
                    }
                }
            }            
        }

        public event EventHandler Message;

        private IntPtr _prtEventHandle;

        /// <summary>
        /// Workaround: Wir brauchen den Controlwert weiterhin, aber das Handle ist zum Zeitpunkt gleich null
        /// </summary>
        private void _glueIntern(IntPtr e) {
            _prtEventHandle = e;
        }

        /// <summary>
        /// Handle des Fensters auf das man horcht
        /// </summary>
        public IntPtr Handle { get { return _prtEventHandle; } }

        /// <summary>
        /// Ein Handle auf das Fenster einer anderen Anwendung wird dieser Klasse übergeben,
        /// Wenn Nachrichten an diesen eventuell ausgelöst werden dann geht ein Event raus ("Message")
        /// </summary>
        /// <param name="hwnd"></param>
        public void AssignHandle(IntPtr hwnd)
        {
            if (hwnd != IntPtr.Zero)
            {
                _glueIntern(hwnd);
                SetWindowSubclass(Handle, _subProc, IntPtr.Zero, IntPtr.Zero);
            }
        }

        /// <summary>
        /// Rückgabe alles Freigeben
        /// </summary>
        public void ReleaseHandle()
        {
            if (Handle != IntPtr.Zero)
            {
                RemoveWindowSubclass(Handle, _subProc, IntPtr.Zero);
                             
            }
        }

        public int Hwnd { get; private set; }

        /// <summary>
        /// Eventauslösung
        /// </summary>
        protected virtual void RaiseMessage()
        {
            if (Message != null)
                Message(this, new EventArgs());
        }


        /// <summary>
        /// Raises Message for the registered message, and once when message 132 follows message
        /// 533. The flag is cleared after that pair. Every message is still passed to
        /// DefSubclassProc, so the window's own handling is unchanged.
        /// </summary>
        protected virtual int WndProc(IntPtr hWnd, IntPtr msg, IntPtr wParam, IntPtr lParam, IntPtr uIdSubclass, IntPtr dwRefData)
        {
            if (msg == (IntPtr)_messageValueHandle)
            {
                RaiseMessage();
            }
            else if (msg == (IntPtr)533)
            {
                _colonDetected = true;
            }
            else if (_colonDetected == true && msg == (IntPtr)132)
            {
                _colonDetected = false;
                RaiseMessage();
            }
            return DefSubclassProc(hWnd, msg, wParam, lParam);
        }

        /// <summary>
        /// The subclass is removed only here. No finalizer is declared.
        /// </summary>
        public void Dispose()
        {
            ReleaseHandle();
            GC.SuppressFinalize(this);
        }
    }



}
