/*
 * Save window for an ILibraryDocumentSave that binds to itself and offers close and help-link
 * commands. ShowFormModal records the window in a static field, shows it modally through
 * DialogWindowManager and clears the field when it closes. While the window is open it holds a
 * callout modal-dialog registration if a CalloutServiceRoot exists. HideDialog closes the recorded
 * window on its own dispatcher.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Model;
using Pridania.Miriro.Common.Model.Commands;
using Pridania.Miriro.Common.Model.Library;
using Pridania.Miriro.Common.UI;

namespace Pridania.Miriro.Common.Forms.Library
{
    public partial class PridaniaLibrarySaveFormNew : PridaniaWindow
    {
        private readonly ILibraryDocumentSave document;
        private readonly RelayCommand closeCommand;
        private readonly CommandOpenLink commandHelp;

        private static PridaniaLibrarySaveFormNew instance;

        public PridaniaLibrarySaveFormNew(ILibraryDocumentSave document)
        {
            this.InitializeComponent();

            this.document = document;
            this.DockInActiveWindow();
            this.DataContext = this;
            this.closeCommand = new RelayCommand(this.Close, null);
            // Needs document already assigned, since Document reads it.
            this.commandHelp = new CommandOpenLink(this.Document.HelpLink);
        }

        public ILibraryDocumentSave Document => this.document;

        public RelayCommand CloseCommand => this.closeCommand;

        public CommandOpenLink CommandHelp => this.commandHelp;

        public static void ShowFormModal(ILibraryDocumentSave container)
        {
            // CurrentDispatcher belongs to the calling thread, so Invoke runs the body
            // synchronously on that thread and returns only after the dialog closes.
            Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                IDisposable calloutDialogRegistration = null;
                var calloutServiceRoot = PridaniaFactory.TryGetInstance<CalloutServiceRoot>();
                if (calloutServiceRoot != null)
                {
                    calloutDialogRegistration = calloutServiceRoot.RegisterModalDialog();
                }

                instance = new PridaniaLibrarySaveFormNew(container);

                PridaniaFactory.GetInstance<DialogWindowManager>().ShowDialog(instance);
                instance = null;

                if (calloutDialogRegistration != null)
                {
                    calloutDialogRegistration.Dispose();
                }
            });
        }

        /// <summary>
        /// Marshals the close onto the window's dispatcher, falling back to the current one when
        /// none is open; the null check inside covers the field being cleared before the delegate
        /// runs.
        /// </summary>
        public static void HideDialog()
        {
            (instance?.Dispatcher ?? Dispatcher.CurrentDispatcher).Invoke(() =>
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
