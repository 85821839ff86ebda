/*
 * Keeps a library folder node in step with its children and with the disk. Folders is a filtered
 * view of Children that holds only subfolders and is updated from the Children change events. When
 * an added-node message comes from this folder, a directory is created for each new named
 * subfolder. ElementAt looks up items by a running index, first over direct items and then over
 * all descendant items.
 */
using System;
using System.Collections.Specialized;
using System.Collections.ObjectModel;
using System.Linq;
using System.IO;
using Pridania.Miriro.Common.Model.Data;
using Pridania.Miriro.Common.Model.Library.Commands;
using Pridania.Miriro.Common.Extensions;

namespace Pridania.Miriro.Common.Model.Library {

    public class LibraryFolder : LibraryNode {
        /// <summary>
        /// Holds only LibraryFolder children, in the order they were inserted from Children change
        /// events, so a tree view can bind to subfolders alone.
        /// </summary>
        private readonly ObservableCollection<LibraryFolder> _folders;
        private NotifiableObject<bool> _isReadonly;

        public LibraryFolder(string name, LibraryItemType type, NotifiableObject<bool> isReadonly) : base(name, type) {
            this.IsReadonly = isReadonly;
            this.Commands = new CommandCollection(new CommandBase[] { new CommandCreateFolder(this), new CommandRenameFolder(this), new CommandDeleteFolder(this), new CommandCloneFolder(this), new CommandOpenFolderLocation(this) });
            // The collection must exist before the Children subscription below, because the
            // handler writes into Folders as soon as a child is added.
            this.MessageReceived += this.OnMessageReceived;
            this._folders = new ObservableCollection<LibraryFolder>();
            this.Children.CollectionChanged += this.OnChildrenCollectionChanged;
        }

        public ObservableCollection<LibraryFolder> Folders {
            get {
                return this._folders;
            }
        }

        public NotifiableObject<bool> IsReadonly {
            get {
                return this._isReadonly;
            }
            protected set {
                this._isReadonly = value;
            }
        }

        private void OnChildrenCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            switch (e.Action) {
                case NotifyCollectionChangedAction.Add: {
                    // Subfolders are inserted from NewStartingIndex upward: two folders added at
                    // index 2 go to Folders positions 2 and 3; non-folder items are filtered out
                    // by TakeOfType and take no slot.
                    var index = e.NewStartingIndex;
                    foreach (var item in (e.NewItems.TakeOfType<LibraryFolder>())) {
                        this.Folders.Insert(index++, item);
                    }
                    break;
                }
                case NotifyCollectionChangedAction.Remove:
                    // Only removed children that are LibraryFolder instances are looked up and
                    // dropped from Folders.
                    foreach (var item in (e.OldItems.TakeOfType<LibraryFolder>())) {
                        this.Folders.Remove(item);
                    }
                    break;
                case NotifyCollectionChangedAction.Replace:
                    break;
                case NotifyCollectionChangedAction.Move:
                    break;
                case NotifyCollectionChangedAction.Reset:
                    // A reset of Children empties Folders, so both views start from nothing
                    // together.
                    this.Folders.Clear();
                    break;
            }
        }

        private void OnMessageReceived(object sender, PridaniaTreeNodeMessage message) {
            // Messages raised by other nodes are ignored; only nodes added under this folder
            // create directories.
            if (message is PridaniaTreeNodeAddedMessage addedMessage && message.Sender == this) {
                var folders = addedMessage.Nodes.OfType<LibraryFolder>().Where((folder) => {
                    return !string.IsNullOrEmpty(folder.Name);
                });
                foreach (var item in folders) {
                    // Folders with a null or empty name were filtered out above, so no directory
                    // is made for them; Directory.CreateDirectory does nothing if the path already
                    // exists.
                    Directory.CreateDirectory(item.FolderPath());
                }
            }
        }

        /// <summary>
        /// Returns null when the index is past both ranges. Example: with 3 direct items, index 1
        /// gives the second direct item, while index 5 gives element 2 of the descendant list.
        /// </summary>
        public LibraryItem ElementAt(int index) {
            LibraryItem result = null;
            var items = this.ChildrenOfType<LibraryItem>().ToArray();
            if (index < items.Length) {
                result = items[index];
            } else {
                var allItems = this.AllChildrenOfType<LibraryItem>().ToArray();
                if (index - items.Length < allItems.Length) {
                    result = allItems[index - items.Length];
                }
            }
            return result;
        }
    }
}
