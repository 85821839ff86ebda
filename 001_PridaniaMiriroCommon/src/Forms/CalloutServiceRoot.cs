using System;
using System.Threading;

namespace Pridania.Miriro.Common.Forms
{
    /// <summary>
    /// Base of the service that shows callouts over the host window.
    /// Modal dialogs register themselves while they are open, so that no callout is shown over them.
    /// </summary>
    public abstract class CalloutServiceRoot : IDisposable
    {
        private int _openModalDialogs;

        /// <summary>
        /// True while at least one modal dialog is open
        /// </summary>
        public bool HasOpenModalDialogs
        {
            get { return Volatile.Read(ref _openModalDialogs) > 0; }
        }

        /// <summary>
        /// Registers an open modal dialog; dispose the result when the dialog is closed
        /// </summary>
        public IDisposable RegisterModalDialog()
        {
            Interlocked.Increment(ref _openModalDialogs);
            return new ModalDialogRegistration(this);
        }

        public virtual void Dispose()
        {
        }

        private void UnRegisterModalDialog()
        {
            Interlocked.Decrement(ref _openModalDialogs);
        }

        private sealed class ModalDialogRegistration : IDisposable
        {
            private CalloutServiceRoot _root;

            public ModalDialogRegistration(CalloutServiceRoot root)
            {
                _root = root;
            }

            public void Dispose()
            {
                var root = Interlocked.Exchange(ref _root, null);
                if (root != null)
                {
                    root.UnRegisterModalDialog();
                }
            }
        }
    }
}
