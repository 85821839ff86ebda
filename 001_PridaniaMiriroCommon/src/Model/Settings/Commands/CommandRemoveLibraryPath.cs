/*
 * After the user confirms, clears or removes a library path node depending on the path's instance
 * type.
 */
using Pridania.Miriro.Common.Forms;
using Pridania.Miriro.Common.Model.Data;
using Pridania.Miriro.Common.Model.Library;
using Pridania.Miriro.Common.UI;

namespace Pridania.Miriro.Common.Model.Settings.Commands
{
	public class CommandRemoveLibraryPath : CommandBase
	{
		public CommandRemoveLibraryPath(SettingsNodeLibraryPath node)
			: base(new Annotation("Settings_Node_LibraryPathRemoveToolTip_reset"),
				  PridaniaUiImageUtlConstants.DeleteSign)
		{
			Node = node;
		}
		public SettingsNodeLibraryPath Node { get; }

		protected override bool CanExecuteCore(object value)
		{
			// Central paths can never be removed, so the command is disabled for them.
			return Node.Path.LibraryInstanceType != LibraryInstanceType.Central;
		}

		protected override void ExecuteCore(object value)
		{

			if (!PridaniaConfirmationForm.ShowFormModal("Settings_Node_GeneralContent_NetworkPathsResetDialog"))
			{
				return;
			}
			// Company paths stay but their value is emptied; team paths are removed from the
			// settings list, and other types are left as they are.
			if(Node.Path.LibraryInstanceType == LibraryInstanceType.Company)
			{
				Node.Value.Value = string.Empty;
			}
			else if(Node.Path.LibraryInstanceType == LibraryInstanceType.Team)
			{
				// The parent list node is looked up before the removal, and its commands are
				// refreshed afterwards.
				var listnode = Node.ParentOfType<SettingsNodeLibraryPaths>();
				PridaniaFactory.GetInstance<Configuration.Settings>().LibraryPaths.Remove(Node.Path);
				listnode.RefreshCommands();
			}
		}
	}
}
