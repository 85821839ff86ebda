/*
 * A command that hides the about dialog and then opens the user guide; the annotation uses one key
 * for its first two texts and a separate tooltip key.
 */
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Forms;
using Pridania.Miriro.Common.Model.Data;
using NLog;

namespace Pridania.Miriro.Common.Model.Settings.Commands
{
	public class CommandOpenUserGuide : CommandBase
	{
		public CommandOpenUserGuide()
			: base(new Annotation("PRIDANIA_About_Form_OpenUserGuide",
				"PRIDANIA_About_Form_OpenUserGuide",
				"PRIDANIA_About_Form_OpenUserGuide_Tooltip"),
				  string.Empty)
		{ }

		protected override void ExecuteCore(object value)
		{
			PridaniaAboutFormNew.HideDialog();
			UserGuide.UserGuide.OpenUserGuide(1);
		}
	}
}
