/*
 * Selection window for an ILibraryDocumentSelect that binds to itself and offers a close command.
 * ShowFormModal shows it modally through DialogWindowManager on the calling thread's dispatcher
 * and keeps it in a static field until it closes. Meanwhile it holds a callout modal-dialog
 * registration when a CalloutServiceRoot exists.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Model;
using Pridania.Miriro.Common.Model.Library;
using Pridania.Miriro.Common.UI;

namespace Pridania.Miriro.Common.Forms.Library
{
    public partial class PridaniaLibrarySelectFormNew
    {
        private readonly ILibraryDocumentSelect document;
        private readonly RelayCommand closeCommand;

        private static PridaniaLibrarySelectFormNew instance;

        public PridaniaLibrarySelectFormNew(ILibraryDocumentSelect document)
        {
            this.InitializeComponent();

            this.document = document;
            this.DockInActiveWindow();
            this.DataContext = this;
            this.closeCommand = new RelayCommand(this.Close, null);
        }

        public ILibraryDocumentSelect Document => this.document;

        public RelayCommand CloseCommand => this.closeCommand;

        public static void ShowFormModal(ILibraryDocumentSelect container)
        {
            // Runs on the calling thread and blocks until the dialog closes.
            Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                IDisposable calloutDialogRegistration = null;
                var calloutServiceRoot = PridaniaFactory.TryGetInstance<CalloutServiceRoot>();
                if (calloutServiceRoot != null)
                {
                    calloutDialogRegistration = calloutServiceRoot.RegisterModalDialog();
                }

                instance = new PridaniaLibrarySelectFormNew(container);

                PridaniaFactory.GetInstance<DialogWindowManager>().ShowDialog(instance);
                instance = null;

                if (calloutDialogRegistration != null)
                {
                    calloutDialogRegistration.Dispose();
                }
            });
        }

        public static void HideDialog()
        {
            // Copies the field once so the null check and the dispatcher lookup see the same
            // window; with no dialog open it returns without dispatching.
            var dialog = instance;
            if (dialog == null)
            {
                return;
            }

            // Invoke waits until the close has run on the window's thread; the field is checked
            // again because it may have been cleared meanwhile.
            dialog.Dispatcher.Invoke(() =>
            {
                if (instance != null)
                {
                    instance.Close();
                }
            });
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            this.DockInActiveWindow(true);
        }
    }
}
