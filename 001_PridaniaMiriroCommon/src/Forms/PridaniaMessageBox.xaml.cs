/*
 * Modal message window showing a title and a message text; OnCancel closes it, and ShowFormModal
 * builds and shows it in one call.
 */
namespace Pridania.Miriro.Common.Forms
{
	using Extensions;
	using System;
	using UI;


	/// <summary>
	/// Interaction logic for PridaniaMessageBox.xaml
	/// </summary>
	public partial class PridaniaMessageBox : PridaniaWindow
	{
		#region Ctor

		public PridaniaMessageBox(string message, string title)
		{
			this.InitializeComponent();

			this.Title = title;
			this._message.Text = message;
		}
		#endregion

		#region Exec

		public static void ShowFormModal(string message, string title)
		{
			var form = new PridaniaMessageBox(message, title);

			// Blocks until the window is closed.
			form.ShowDialog();
		}
		#endregion

		#region Window Overrides

		protected override void OnInitialized(EventArgs e)
		{
			base.OnInitialized(e);

			// Runs during InitializeComponent, before ShowDialog, so the owner and the centred
			// start position are set before the window appears.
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
