/*
 * Shows a settings-driven window as a modal dialog and tracks it in a static field. ShowFormModal
 * registers with an optional callout service, builds the window and hands it to the dialog window
 * manager. When the manager returns, it clears the field and disposes the registration. HideDialog
 * and CurrentWindow read that field, so they see a window only between its creation and the
 * manager's return.
 */
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Model;
using Pridania.Miriro.Common.Model.Commands;
using Pridania.Miriro.Common.Model.Settings;
using Pridania.Miriro.Common.UI;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Pridania.Miriro.Common.Forms
{
    /// <summary>
    /// Interaction logic for PridaniaAboutFormNew.xaml
    /// </summary>
    public partial class PridaniaAboutFormNew : PridaniaWindow, INotifyPropertyChanged
    {
        /// <summary>
        /// Assigned only inside ShowFormModal, and null again once the dialog window manager
        /// returns from showing it.
        /// </summary>
        private static PridaniaAboutFormNew instance;

        private readonly SettingsDocument settingsDocument;
        private readonly RelayCommand closeCommand;
        private readonly CommandOpenLink commandHelp;

        public PridaniaAboutFormNew(SettingsDocument document)
        {
            // Must be assigned before the help command is built below, because that reads HelpLink
            // through the Document property; a null document makes that read throw.
            this.settingsDocument = document;

            InitializeComponent();
            this.DockInActiveWindow(false);

            // Binding to itself lets the XAML reach Document, CloseCommand and CommandHelp
            // directly.
            this.DataContext = this;

            this.closeCommand = new RelayCommand(() => this.Close());
            this.commandHelp = new CommandOpenLink(this.Document.HelpLink);
        }

        public SettingsDocument Document
        {
            get { return this.settingsDocument; }
        }

        public RelayCommand CloseCommand
        {
            get { return this.closeCommand; }
        }
		public CommandOpenLink CommandHelp
        {
            get { return this.commandHelp; }
        }

        public static void ShowFormModal(SettingsDocument document)
        {
            IDisposable calloutDialogRegistration = null;
            CalloutServiceRoot calloutServiceRoot = PridaniaFactory.TryGetInstance<CalloutServiceRoot>();
            if (calloutServiceRoot != null)
            {
                // Kept so it can be disposed after the dialog window manager returns; it stays
                // null when no callout service is registered.
                calloutDialogRegistration = calloutServiceRoot.RegisterModalDialog();
            }
            
            instance = new PridaniaAboutFormNew(document);
            PridaniaFactory.GetInstance<DialogWindowManager>().ShowDialog(instance);
            instance = null;

            if (calloutDialogRegistration != null)
            {
                calloutDialogRegistration.Dispose();
            }
        }

        public static void HideDialog()
        {
            if (instance != null)
            {
                instance.Close();
            }
        }

        public static PridaniaAboutFormNew CurrentWindow()
        {
            return instance;
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            this.DockInActiveWindow(true);
        }

        #region PropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

    }
}
