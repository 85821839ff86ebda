/*
 * Library window that binds to itself, exposing its document, a close command and a help-link
 * command. The static ShowFormModal creates it and records it in a static field so HideDialog can
 * close it. It then shows the window modally through DialogWindowManager, clears the field
 * afterwards, and releases the callout modal-dialog registration if a CalloutServiceRoot was
 * available. On unload the window drops its DataContext.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Model;
using Pridania.Miriro.Common.Model.Commands;
using Pridania.Miriro.Common.Model.Library;
using Pridania.Miriro.Common.UI;

namespace Pridania.Miriro.Common.Forms.Library
{
    public partial class PridaniaLibraryFormNew : PridaniaWindow, INotifyPropertyChanged
    {
        private readonly Model.Library.LibraryDocument document;
        private readonly RelayCommand closeCommand;
        private readonly CommandOpenLink commandHelp;

        private static PridaniaLibraryFormNew instance;

        public PridaniaLibraryFormNew(Model.Library.LibraryDocument document)
        {
            this.InitializeComponent();

            this.document = document;
            this.DockInActiveWindow();
            this.DataContext = this;
            this.closeCommand = new RelayCommand(this.Close, null);
            // Reads Document, so it must come after the document field is assigned.
            this.commandHelp = new CommandOpenLink(this.Document.HelpLink);

            this.Loaded += this.OnWindowLoaded;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public LibraryDocument Document => this.document;

        public RelayCommand CloseCommand => this.closeCommand;

        public CommandOpenLink CommandHelp => this.commandHelp;

        /// <summary>
        /// Subscribes Unloaded only once loaded and removes itself, so each handler runs at most
        /// once per window.
        /// </summary>
        private void OnWindowLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            this.Unloaded += this.OnWindowUnloaded;
            this.Loaded -= this.OnWindowLoaded;
        }

        private void OnWindowUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            this.Unloaded -= this.OnWindowUnloaded;
            // Detaches bindings from this window after unload.
            this.DataContext = null;
        }

        /// <summary>
        /// Blocks until the window closes; instance is set only for that span.
        /// </summary>
        public static void ShowFormModal(LibraryDocument container)
        {
            IDisposable calloutDialogRegistration = null;
            var calloutServiceRoot = PridaniaFactory.TryGetInstance<CalloutServiceRoot>();
            if (calloutServiceRoot != null)
            {
                calloutDialogRegistration = calloutServiceRoot.RegisterModalDialog();
            }

            instance = new PridaniaLibraryFormNew(container);
            PridaniaFactory.GetInstance<DialogWindowManager>().ShowDialog(instance);
            instance = null;

            if (calloutDialogRegistration != null)
            {
                calloutDialogRegistration.Dispose();
            }
        }

        /// <summary>
        /// Does nothing when no dialog is open; it calls Close directly, so it must run on the
        /// window's thread.
        /// </summary>
        public static void HideDialog()
        {
            if (instance != null)
            {
                instance.Close();
            }
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            this.DockInActiveWindow(true);
        }
    }
}
