/*
 * Command that deletes a library folder's directory, then removes the folder node from its parent
 * and disposes it. It is not available for the library root itself or for any folder inside a
 * read-only library.
 */
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Model.Data;

namespace Pridania.Miriro.Common.Model.Library
{
    /// <summary>
    /// Deletes a library folder from disk and from the tree.
    /// </summary>
    internal sealed class CommandDeleteFolder : CommandBase
    {
        private readonly LibraryFolder _node;

        public CommandDeleteFolder(LibraryFolder node)
            : base(new Annotation("<delete-folder>"), "<delete-folder-detail>")
        {
            _node = node;
        }

        public LibraryFolder Node
        {
            get { return _node; }
        }

        protected override bool CanExecuteCore(object parameter)
        {
            // ThisOrParentOfType finds the owning LibraryProvider, whose read-only flag decides
            // for every folder beneath it.
            return !(Node is LibraryProvider) && !Node.ThisOrParentOfType<LibraryProvider>().IsReadonly.Value;
        }

        protected override void ExecuteCore(object parameter)
        {
            // The directory is deleted first, while the node can still build its path. If
            // DeleteDirectory throws, the node stays in the tree.
            DirectoryExtensions.DeleteDirectory(Node.FolderPath(null), false);
            Node.Parent.RemoveNode(Node);
            Node.Dispose();
        }
    }
}
