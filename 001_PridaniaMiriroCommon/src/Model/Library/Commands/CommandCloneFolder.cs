/*
 * Command that duplicates a library folder. It picks a sibling name that is not yet taken and
 * copies the folder's directory tree to that name. It then reloads the whole owning library from
 * disk so that the new folder appears in the tree. It is not available on the library root or on
 * read-only folders.
 */
using System.IO;
using System.Linq;
using Pridania.Miriro.Common.Infrastructure;
using Pridania.Miriro.Common.Model.Data;

namespace Pridania.Miriro.Common.Model.Library.Commands
{
    /// <summary>
    /// Copies a library folder with all its items on disk and reloads the library.
    /// </summary>
    public class CommandCloneFolder : CommandBase
    {
        private readonly LibraryFolder _node;

        public CommandCloneFolder(LibraryFolder node)
            : base(new Annotation("Duplicate"), string.Empty)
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
            // Example: if sibling folders "Styles - Copy" and "Styles - Copy (2)" exist, the loop
            // ends at "Styles - Copy (3)". List.Contains compares names case-sensitively.
            var names = Node.Parent.ChildrenOfType<LibraryFolder>().Select(a => a.Name).ToList();
            string name = Node.Name + " - Copy";
            for (int i = 2; names.Contains(name); i++)
            {
                name = $"{Node.Name} - Copy ({i})";
            }

            // The tree is not edited here. Reload rebuilds it from the copied directory, so the
            // new node comes from disk.
            CopyDirectory(Node.FolderPath(), Node.FolderPath(name));
            new LibraryLoader().Reload(Node.ThisOrParentOfType<LibraryProvider>());
        }

        /// <summary>
        /// Copies the files of each level, then recurses into the subdirectories. File.Copy without
        /// overwrite throws if a file with that name already exists in the target.
        /// </summary>
        private static void CopyDirectory(string source, string target)
        {
            Directory.CreateDirectory(target);
            foreach (var file in Directory.GetFiles(source))
            {
                File.Copy(file, Path.Combine(target, Path.GetFileName(file)));
            }
            foreach (var directory in Directory.GetDirectories(source))
            {
                CopyDirectory(directory, Path.Combine(target, Path.GetFileName(directory)));
            }
        }
    }
}
