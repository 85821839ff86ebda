/*
 * Command that deletes an item's library file and presentation file, then removes the node from
 * its parent and disposes it. It is disabled when the item's folder is read-only.
 */
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Model.Data;

namespace Pridania.Miriro.Common.Model.Library.Commands
{
    /// <summary>
    /// Deletes a library item from disk and from the tree.
    /// </summary>
    public class CommandDeleteItem : CommandBase
    {
        private readonly LibraryItem _node;

        public CommandDeleteItem(LibraryItem node)
            : base(new Annotation("Delete"), string.Empty)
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
            // The files are deleted before the node is removed and disposed, while the node can
            // still give its file paths.
            Node.BackLibraryFile().TryDeleteFile();
            Node.BackPptFile().TryDeleteFile();
            Node.Parent.RemoveNode(Node);
            Node.Dispose();
        }
    }
}
