/*
 * Shows a modal dialog with an error message and a shortened stack trace. ShowFormModal creates
 * the form inside a modal-dialog registration on the callout root, which is disposed once
 * ShowDialog returns. The constructor fills in only non-blank texts, and TruncateErrortrace cuts
 * every trace line at one column taken from the first line.
 */
namespace Pridania.Miriro.Ppt.Components.TableDesigner.Forms
{
	using System;
	using System.CodeDom.Compiler;
	using System.Windows;
	using System.Windows.Controls;
	using Pridania.Miriro.Common;
	using Pridania.Miriro.Common.Extensions;
	using Pridania.Miriro.Common.Forms;
	
	/// <summary>
	/// Interaction logic for PaintErrorTraceForm.xaml
	/// </summary>
	public partial class PaintErrorTraceForm
	{
		public PaintErrorTraceForm(string message, string trace)
		{
			this.InitializeComponent();
			// A blank message or trace leaves that control with its content from the markup.
			if (!string.IsNullOrWhiteSpace(message))
			{
				this.MessageLabel.Content = message;
			}
			if (!string.IsNullOrWhiteSpace(trace))
			{
				this.TraceTextBox.Text = TruncateErrortrace(trace);
			}
		}

		/// <summary>
		/// Show Form for debugging errors
		/// </summary>
		/// <param name="message">Error to show</param>
		/// <param name="trace">Stacktrace to show</param>
		public static void ShowFormModal(string message, string trace)
		{
			using (var calloutRoot = PridaniaFactory.GetInstance<CalloutServiceRoot>().RegisterModalDialog())
			{
				var form = new PaintErrorTraceForm(message, trace);
				form.ShowDialog();
			}
		}

		protected override void OnInitialized(EventArgs e)
		{
			base.OnInitialized(e);
			this.DockInActiveWindow(true);
		}

		protected override void OnContentRendered(EventArgs e)
		{
			base.OnContentRendered(e);
			this.DisableMinMaxTitleButtons();
		}

		private void CloseButton_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Find only entrypoints in stacktrace
		/// </summary>
		private static string TruncateErrortrace(string stacktrace)
		{
			string aim;
			string[] tokens;
			try
			{
				aim = string.Empty;
				tokens = stacktrace.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
				if (tokens.Length != 0)
				{
					// Each line is cut at the position of the last '9' in the first line. If the
					// first line has no '9', or a later line is shorter than that position,
					// Substring throws, and the catch returns the trace unchanged.
					int length = tokens[0].LastIndexOf('9');
					foreach (string line in tokens)
					{
						aim += line.Substring(length) + Environment.NewLine;
					}
				}
				else
				{
					aim = stacktrace;
				}
				return aim;
			}
			catch
			{
				return stacktrace;
			}

		}
	}
}
