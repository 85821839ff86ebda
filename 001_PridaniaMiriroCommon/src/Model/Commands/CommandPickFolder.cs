/*
 * Command that lets the user choose a folder for a library-path settings node. It opens a
 * folder-only dialog that starts at the node's current local path and is owned by the current
 * window. The chosen folder is written back to the node's path only when the dialog returns Ok;
 * any other result leaves the path unchanged.
 */
using Pridania.Miriro.Common.Forms;
using Pridania.Miriro.Common.Model.Settings;
using Pridania.Miriro.Common.UI;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace Pridania.Miriro.Common.Model.Commands
{
    public class CommandPickFolder : CommandBase
    {
        private readonly SettingsNodeLibraryPath _node;

        public CommandPickFolder(SettingsNodeLibraryPath node)
            : base(new Data.Annotation(string.Empty, string.Empty, string.Empty), PridaniaUiImageUtlConstants.FileExplorer)
        {
            _node = node;
        }

        public SettingsNodeLibraryPath Node => _node;

        protected override void ExecuteCore(object value)
        {
            var cofd = new CommonOpenFileDialog {IsFolderPicker = true, InitialDirectory = Node.Path.LocalPath};
            if (cofd.ShowDialog(PridaniaAboutFormNew.CurrentWindow()) == CommonFileDialogResult.Ok)
            {
                Node.Path.SetPath(cofd.FileName);
            }
        }
    }
}
