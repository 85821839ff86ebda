/*
 * Shows an exception's message in a modal dialog docked in the active window, with the minimize
 * and maximize caption buttons removed.
 */
namespace Pridania.Miriro.Common.Forms
{
	using Extensions;
	using System;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using UI;


	/// <summary>
	/// Interaction logic for PridaniaExpectedErrorForm.xaml
	/// </summary>
	public partial class PridaniaExpectedErrorForm: PridaniaWindow
	{
		#region Ctor

		/// <summary>
		/// A null exception shows the generic message from Strings instead.
		/// </summary>
		public PridaniaExpectedErrorForm(Exception exception)
		{
			this.InitializeComponent();

			// MSG
			this._messageError.Text = (exception != null) ? exception.Message : Strings.FormExpectedErrorGenericMessage;
		}
		#endregion

		#region Exec

		public static void ShowFormModal(Exception exception)
		{
			var form = new PridaniaExpectedErrorForm(exception);

			// Blocks until the user closes the dialog; no result is returned.
			form.ShowDialog();
		}
		#endregion

		#region Window Overrides

		protected override void OnInitialized(EventArgs e)
		{
			base.OnInitialized(e);

			// Docking happens once the window is initialized, before it is rendered.
			this.DockInActiveWindow(true);
		}

		protected override void OnContentRendered(EventArgs e)
		{
			base.OnContentRendered(e);

			//Remove buttons from caption
			this.DisableMinMaxTitleButtons();
		}
		#endregion

		#region EventHandler

		private void OnCancel(object sender, System.Windows.RoutedEventArgs e)
		{
			this.Close();
		}

		#endregion
	}
}
