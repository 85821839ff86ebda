/*
 * Modal error window showing a fixed message plus, when an exception is given, its origin, the
 * calling member and the exception's full text. It is docked to the active host window when
 * initialised and loses its minimise and maximise buttons once rendered.
 */
namespace Pridania.Miriro.Common.Forms
{
	using Extensions;
	using System;
	using System.Runtime.CompilerServices;
	using UI;


	/// <summary>
	/// Interaction logic for PridaniaUnexpectedErrorForm.xaml
	/// </summary>
	public partial class PridaniaUnexpectedErrorForm : PridaniaWindow
	{
		#region Ctor

		public PridaniaUnexpectedErrorForm(Exception exception, string modul, string caller)
		{
			this.InitializeComponent();

			// MSG
			this._messageError.Text = Strings.UnexpectedErrorMesage;

			if (exception != null)
			{
				// E.g. module "Export" and caller "Run" give an Origin line, a Caller line, a
				// blank line, then the exception's ToString() with its type, message and stack
				// trace.
				this._errorText.Text = string.Format("Origin:   \t{0}{1}Caller:\t{2}{1}{1}{3}", modul, Environment.NewLine, caller, exception);
			}
		}
		#endregion

		#region Exec

		/// <summary>
		/// Without an explicit caller, the compiler fills in the name of the calling member.
		/// </summary>
		public static void ShowFormModal(Exception exception, string modul, [CallerMemberName] string caller = "")
		{
			var form = new PridaniaUnexpectedErrorForm(exception, modul, caller);

			form.ShowDialog();
		}
		#endregion

		#region Window Overrides

		protected override void OnInitialized(EventArgs e)
		{
			base.OnInitialized(e);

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
