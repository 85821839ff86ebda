/*
 * A command that hides the about dialog and makes the license task pane visible; the passed text
 * becomes both of the annotation's first two texts.
 */
using Pridania.Miriro.Common.Forms;
using Pridania.Miriro.Common.Model.Data;
using Pridania.Miriro.Common.Contracts;

namespace Pridania.Miriro.Common.Model.Settings.Commands
{
	public class CommandShowLicensePane : CommandBase
	{
		public CommandShowLicensePane(string text)
			: base(new Annotation(text, text,
				"PridaniaAboutFormNew_Content_DesciptionHyperlink_Tooltip"),
				  string.Empty)
		{ }

		protected override void ExecuteCore(object value)
		{
			PridaniaAboutFormNew.HideDialog();
			// Pane(true, typeof(ILicensePane)) returns a wrapper whose Pane has its Visible flag
			// set.
			PridaniaFactory.GetInstance<ITaskPaneService>().Pane(true, typeof(ILicensePane)).Pane.Visible = true;
		}
	}
}
