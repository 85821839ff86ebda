/*
 * An open-link command that calls PridaniaAboutFormNew.HideDialog and then passes on to the base
 * command's open.
 */
using Pridania.Miriro.Common.Forms;
using Pridania.Miriro.Common.Model.Commands;
using Pridania.Miriro.Common.Model.Data;

namespace Pridania.Miriro.Common.Model.Settings.Commands
{
	public class CommandSettingsOpenLink : CommandOpenLink
	{
		public CommandSettingsOpenLink(string link, Annotation annotation)
			: base(link, annotation)
		{ }

		protected override void ExecuteCore(object value)
		{
			PridaniaAboutFormNew.HideDialog();
			base.ExecuteCore(value);
		}
	}
}
