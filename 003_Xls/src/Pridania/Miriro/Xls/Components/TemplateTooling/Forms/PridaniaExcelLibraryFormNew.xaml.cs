/*
 * Library window for a LibraryDocument, bound to itself and docked in the active window. The
 * static Form field links ShowFormModal, which creates and shows the window and tidies up
 * afterwards, with HideDialog, which commands call to close the window early before starting their
 * own wait forms. On first load the window starts the small product tour using its native handle.
 */
namespace Pridania.Miriro.Xls.Components.TemplateTooling.Forms
{
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Interop;
    using Common;
    using Common.Forms;
    using Common.Forms.Controls.ProductTour;
    using Common.Model;
    using Common.Model.Commands;
    using Common.Model.Library;
    using Common.UI;
    using Common.Extensions;
    using Components.ProductGuide;

	public partial class PridaniaExcelLibraryFormNew : PridaniaWindow, INotifyPropertyChanged
	{
		public PridaniaExcelLibraryFormNew(LibraryDocument document)
		{
            InitializeComponent();

            Document = document;

            WindowExtensions.DockInActiveWindow(this, false);
            DataContext = this;
            CloseCommand = new RelayCommand(Close);
            // Reads Document.HelpLink, so a null document throws here.
            CommandHelp = new CommandOpenLink(Document.HelpLink);

            // The handler removes itself on its first run, so the tour starts once per window.
            Loaded += OnLoadedSubscribeUnloadedIfProductTourIsActive;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public LibraryDocument Document { get; }


        /// <summary>
        /// Gets the close command.
        /// </summary>
        /// <value>The close command.</value>
        public RelayCommand CloseCommand { get; }

        /// <summary>
        /// Gets the command help.
        /// </summary>
        /// <value>The command help.</value>
        public CommandOpenLink CommandHelp { get; }

        private void OnLoadedSubscribeUnloadedIfProductTourIsActive(object sender, RoutedEventArgs e)
        {
            Unloaded += OnUnloaded;
            Loaded -= OnLoadedSubscribeUnloadedIfProductTourIsActive;

            PridaniaFactory.GetInstance<Common.Contracts.IProductGuideService>().StartTour(
                ProductGuideTours.SmallTourName,
                new WindowInteropHelper(this).Handle);
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            Unloaded += OnUnloaded;
            DataContext = null;
        }

        /// <summary>
        /// The window currently shown by ShowFormModal, or null when none is open or after
        /// HideDialog has closed it.
        /// </summary>
        private static PridaniaExcelLibraryFormNew Form;

        public static void ShowFormModal(LibraryDocument container)
        {
            var calloutService = PridaniaFactory.TryGetInstance<CalloutServiceRoot>();
            // Without a callout service nothing is registered, and the dispose call at the end is
            // skipped.
            var disposable = calloutService?.RegisterModalDialog();

            Form = new PridaniaExcelLibraryFormNew(container);
            PridaniaFactory.GetInstance<DialogWindowManager>().ShowDialog(Form);

            // If HideDialog ran while the dialog was open, Form is already null here and this
            // disposal is skipped, because HideDialog has already disposed the balloon tip.
            Form?.balloonTip.Dispose();
            Form = null;

            disposable?.Dispose();
        }

        public static void HideDialog()
        {
            if (Form != null)
            {
                Form?.balloonTip.Dispose();
                Form?.Close();
                Form = null;
            }
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            WindowExtensions.DockInActiveWindow(this, true);
        }
	}
}
