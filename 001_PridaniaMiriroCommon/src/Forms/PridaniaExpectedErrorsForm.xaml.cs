/*
 * Shows a list of exceptions in a modal dialog, headed by the origin module and the calling
 * member. The dialog is docked in the active window and has no minimize or maximize buttons.
 */
using System.Runtime.CompilerServices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Pridania.Miriro.Common.UI;
using Pridania.Miriro.Common.Extensions;

namespace Pridania.Miriro.Common.Forms
{
	/// <summary>
	/// Interaction logic for PridaniaExpectedErrorsForm.xaml
	/// </summary>
	public partial class PridaniaExpectedErrorsForm : PridaniaWindow
	{
		#region Ctor

		public PridaniaExpectedErrorsForm(IEnumerable<Exception> errors, string modul, string caller)
		{
			this.InitializeComponent();

			// With null errors the text box keeps its XAML content and no header is written.
			if (errors != null)
			{
				var errorLines = string.Empty;
				foreach (var e in errors)
				{
					// Each exception's full ToString, including inner exceptions and stack trace,
					// goes on its own line.
					errorLines += string.Format("{0}{1}", e.ToString(), Environment.NewLine);
				}

				// For example, module Data and caller Save give an Origin line, a Caller line, an
				// empty line, then the exception lines.
				this._errorText.Text = string.Format("Origin:   \t{0}{1}Caller:\t{2}{1}{1}{3}", modul, Environment.NewLine, caller, errorLines);
			}
		}
		#endregion

		#region Exec

		/// <summary>
		/// Without an explicit caller, the compiler fills in the name of the calling member.
		/// </summary>
		public static void ShowFormModal(IEnumerable<Exception> errors, string modul, [CallerMemberName] string caller = "")
		{
			var form = new PridaniaExpectedErrorsForm(errors, modul, caller);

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
