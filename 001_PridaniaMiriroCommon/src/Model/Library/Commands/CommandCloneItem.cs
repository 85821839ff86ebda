/*
 * Command that duplicates a library item within its folder. It clones the node under a free name
 * and adds it to the same parent. It then copies the item's presentation file and saves the clone
 * through LibraryLoader.
 */
using System.Linq;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Infrastructure;
using Pridania.Miriro.Common.Model.Data;

namespace Pridania.Miriro.Common.Model.Library.Commands
{
    /// <summary>
    /// Copies a library item, its files included, into the same folder under a new name.
    /// </summary>
    public class CommandCloneItem : CommandBase
    {
        private readonly LibraryItem _node;

        public CommandCloneItem(LibraryItem node)
            : base(new Annotation("Duplicate"), string.Empty)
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
            // Example: for "Logo", with "Logo - Copy" already taken among sibling items, the clone
            // is named "Logo - Copy (2)".
            var names = Node.Parent.ChildrenOfType<LibraryItem>().Select(a => a.Name).ToList();
            string name = Node.Name + " - Copy";
            for (int i = 2; names.Contains(name); i++)
                name = $"{Node.Name} - Copy ({i})";

            LibraryItem clone = Node.Clone();
            // The title is set before the file copy, so clone.BackPptFile() points at the path for
            // the new name rather than the original's.
            clone.Annotation.Title.Value = name;
            Node.Parent.AddNode(clone);
            FileExtensions.TryCopyFile(Node.BackPptFile(), clone.BackPptFile());
            // The clone is saved only after the presentation file has been copied next to it.
            new LibraryLoader().Save(clone);
        }
    }
}
