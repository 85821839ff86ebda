/*
 * Command that adds a folder named "New folder", or "New folder (n)" if that is taken, under a
 * writable library folder. It expands the parent, selects the new folder and starts renaming it at
 * once.
 */
using System.Linq;
using Pridania.Miriro.Common.Model.Data;

namespace Pridania.Miriro.Common.Model.Library.Commands
{
    /// <summary>
    /// Creates a new folder in a library folder and lets the user name it.
    /// </summary>
    public class CommandCreateFolder : CommandBase
    {
        private readonly LibraryFolder _node;

        public CommandCreateFolder(LibraryFolder node)
            : base(new Annotation("New folder"), string.Empty)
        {
            _node = node;
        }

        public LibraryFolder Node => _node;

        protected override bool CanExecuteCore(object parameter)
        {
            return !Node.IsReadonly.Value;
        }

        protected override void ExecuteCore(object parameter)
        {
            // Only direct child folders are checked. Example: with "New folder" and "New folder
            // (2)" present, the name becomes "New folder (3)".
            var names = Node.ChildrenOfType<LibraryFolder>().Select(a => a.Name).ToList();
            string name = "New folder";
            for (int i = 2; names.Contains(name); i++)
                name = $"New folder ({i})";

            // The new folder takes the parent's item type and its read-only flag.
            var folder = new LibraryFolder(name, Node.LibraryItemType, Node.IsReadonly);
            Node.AddNode(folder);
            Node.IsExpanded.Value = true;
            folder.IsSelected.Value = true;
            // Runs CommandRenameFolder straight away, so the user names the new folder in place.
            folder.Commands[typeof(CommandRenameFolder)].Execute(folder);
        }
    }
}
