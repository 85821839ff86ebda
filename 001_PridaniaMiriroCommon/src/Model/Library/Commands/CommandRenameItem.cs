/*
 * Puts a library item's title into edit mode and, once the title is read-only again, moves the
 * item's library and presentation files to the new name; it restores the old title when a
 * presentation file already exists under the new name or the library file can't be moved.
 */
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Model.Data;

namespace Pridania.Miriro.Common.Model.Library.Commands
{
    /// <summary>
    /// Lets the user edit the name of a library item; its files are renamed when the edit ends.
    /// </summary>
    public class CommandRenameItem : CommandBase
    {
        private readonly LibraryItem _node;

        public CommandRenameItem(LibraryItem node)
            : base(new Annotation("Rename"), string.Empty)
        {
            _node = node;
        }

        public LibraryItem Node => _node;

        protected override bool CanExecuteCore(object parameter)
        {
            return !Node.Folder.IsReadonly.Value;
        }

        protected override void ExecuteCore(object parameter)
        {
            // The name before editing is kept so the files can still be found under it after the
            // title has changed.
            Node.TextBackup.Value = Node.Name;
            Node.Annotation.IsReadOnly.Value = false;
            Node.Annotation.IsReadOnly.PropertyChanged += OnEditEnded;
        }

        private void OnEditEnded(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The handler runs on every change of IsReadOnly, so it returns early while the title
            // is still editable.
            if (!Node.Annotation.IsReadOnly.Value)
                return;

            Node.Annotation.IsReadOnly.PropertyChanged -= OnEditEnded;
            string oldName = Node.TextBackup.Value;
            if (Node.Name != oldName)
            {
                // The presentation file is checked before anything moves, so a taken name leaves
                // both files where they were.
                if (Node.BackPptFile().Exists() || !FileExtensions.TryMoveFile(Node.BackLibraryFile(oldName), Node.BackLibraryFile()))
                {
                    Node.Annotation.Title.Value = oldName;
                    return;
                }
                FileExtensions.TryMoveFile(Node.BackPptFile(oldName), Node.BackPptFile());
            }
        }
    }
}
