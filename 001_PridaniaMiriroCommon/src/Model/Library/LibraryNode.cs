/*
 * Base for folders and items in the library tree. It wraps the name in an Annotation, supports
 * rename editing through Enter and Escape commands, and resolves where a node lives on disk by
 * walking up to the nearest LibraryFolder.
 */
using System.IO;
using Pridania.Miriro.Common.Model.Data;

namespace Pridania.Miriro.Common.Model.Library
{
    public abstract class LibraryNode : PridaniaTreeNode
    {
        private readonly LibraryItemType _type;
        private string _storedFolderPath;

        protected LibraryNode(string name, LibraryItemType type) : base(new Annotation(name))
        {
            _type = type;
            // Enter ends editing by making the title read-only again and keeps the typed name;
            // Escape restores the backed-up text first.
            CommandEnterKey = new RelayCommand(() => Annotation.IsReadOnly.Value = true);
            CommandEscapeKey = new RelayCommand(EscapeChanges);
        }

        public LibraryFolder Folder => ThisOrParentOfType<LibraryFolder>();
        public string Name => Annotation.Title.Value;
        public LibraryItemType LibraryItemType => _type;

        protected string _folderPath
        {
            get { return _storedFolderPath; }
            set { _storedFolderPath = value; }
        }

        /// <summary>
        /// A folder under another folder resolves to the parent's path plus its own name, and
        /// newName gives the path a rename would produce. An item resolves to its parent folder's
        /// path, and a node with no parent folder returns the stored _folderPath. For root path Lib
        /// and folder Sub, both Sub and an item inside it give Lib\Sub.
        /// </summary>
        public string FolderPath(string newName = null)
        {
            if (string.IsNullOrEmpty(newName))
            {
                newName = Name;
            }
            var parent = ParentOfType<LibraryFolder>();
            if (parent != null && this is LibraryFolder)
            {
                return Path.Combine(parent.FolderPath(), newName);
            }
            if(parent != null)
            {
                return parent.FolderPath();
            }
            return _folderPath;
        }

        /// <summary>
        /// Follows the same walk as FolderPath, but a node without a parent folder returns its
        /// Name; nodes below it still go through the parent's FolderPath.
        /// </summary>
        public string RelativeFolderPath()
        {
            var parent = ParentOfType<LibraryFolder>();
            if (parent != null && this is LibraryFolder)
            {
                return Path.Combine(parent.FolderPath(), Name);
            }
            if (parent != null)
            {
                return parent.FolderPath();
            }
            return Name;
        }


        private void EscapeChanges()
        {
            Annotation.Title.Value = TextBackup.Value;
            Annotation.IsReadOnly.Value = true;
        }
    }
}
