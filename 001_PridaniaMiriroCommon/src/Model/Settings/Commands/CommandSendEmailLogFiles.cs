/*
 * A command that hides the about dialog and asks the report-issue service to send an email with
 * the log files; if TryGetInstance yields null, only the dialog is hidden.
 */
using Pridania.Miriro.Common.Contracts;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Forms;
using Pridania.Miriro.Common.Model.Data;

namespace Pridania.Miriro.Common.Model.Settings.Commands
{
	public class CommandSendEmailLogFiles : CommandBase
	{
		public CommandSendEmailLogFiles()
			: base(new Annotation("Settings_About_Form_SendEmailLogFiles",
				"Settings_About_Form_SendEmailLogFiles",
				"Settings_About_Form_SendEmailLogFiles_Tooltip"),
				  string.Empty)
		{ }

		protected override void ExecuteCore(object value)
		{
			PridaniaAboutFormNew.HideDialog();
			IReportIssueService reportService = PridaniaFactory.TryGetInstance<IReportIssueService>();
			reportService?.SendEmailWithLogFiles();
		}
	}
}
