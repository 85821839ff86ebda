/*
 * Command that renames a library folder in two steps. ExecuteCore saves the current name and makes
 * the title editable. OnEditEnded runs when the title turns read-only again and moves the
 * directory from the old name's path to the new one's. If the move throws, the error is logged and
 * the title is set back to the old name, so the tree and the disk keep matching.
 */
using System.IO;
using Pridania.Miriro.Common.Model.Data;
using Pridania.Miriro.Common.Utils;

namespace Pridania.Miriro.Common.Model.Library.Commands
{
    /// <summary>
    /// Lets the user edit the name of a library folder; the folder on disk is renamed when the edit ends.
    /// </summary>
    public class CommandRenameFolder : CommandBase
    {
        private readonly LibraryFolder _node;

        public CommandRenameFolder(LibraryFolder node)
            : base(new Annotation("Rename"), string.Empty)
        {
            _node = node;
        }

        public LibraryFolder Node => _node;

        protected override bool CanExecuteCore(object parameter)
        {
            return !(Node is LibraryProvider) && !Node.IsReadonly.Value;
        }

        protected override void ExecuteCore(object parameter)
        {
            // TextBackup holds the name from before the edit, because OnEditEnded needs it to find
            // the old directory.
            Node.TextBackup.Value = Node.Name;
            Node.Annotation.IsReadOnly.Value = false;
            // The handler removes itself in OnEditEnded, so each Execute handles exactly one edit.
            Node.Annotation.IsReadOnly.PropertyChanged += OnEditEnded;
        }

        private void OnEditEnded(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Changes that leave the title editable do not end the edit, so they are ignored.
            if (!Node.Annotation.IsReadOnly.Value)
                return;

            Node.Annotation.IsReadOnly.PropertyChanged -= OnEditEnded;
            // If the name is unchanged, there is nothing to move on disk.
            if (Node.Name != Node.TextBackup.Value)
            {
                Execute.Call(() => Directory.Move(Node.FolderPath(Node.TextBackup.Value), Node.FolderPath()),
                    ex => Node.Annotation.Title.Value = Node.TextBackup.Value, Execute.CatchMode.CatchAndLogError);
            }
        }
    }
}
