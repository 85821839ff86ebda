/*
 * Keeps one child node per entry in a shared library-path collection, plus a leading add-path row.
 * It builds nodes for the entries present at construction, then follows the collection's Add and
 * Remove notifications to add or drop nodes. Children are ordered by LibraryInstancePathComparer.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace Pridania.Miriro.Common.Model.Settings
{
    using Configuration;
    using Data;
    using Patterns;

    public class SettingsNodeLibraryPaths : PridaniaTreeNode
    {
        private readonly ObservableCollection<LibraryInstancePath> _libraryPaths;

        public SettingsNodeLibraryPaths(ObservableCollection<LibraryInstancePath> libraryPaths) : base(Annotation.Empty)
        {
            SortingComparer = Singleton<LibraryInstancePathComparer>.Instance;
            _libraryPaths = libraryPaths;

            // The add-path row is added before any path nodes, and the comparer decides where it
            // ends up.
            AddNode(new SettingsNodeAddLibraryPath());

            foreach (var libraryPath in LibraryPaths)
            {
                var node = new SettingsNodeLibraryPath(libraryPath);
                AddNode(node);
            }

            // The handler is attached only after the initial loop, so existing entries are not
            // added twice.
            this.LibraryPaths.CollectionChanged += _libraryPaths_CollectionChanged;
        }

        public ObservableCollection<LibraryInstancePath> LibraryPaths => _libraryPaths;

        /// <summary>
        /// Only Add and Remove actions are handled; other actions leave the children unchanged.
        /// </summary>
        private void _libraryPaths_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // add new/inserted configs
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (LibraryInstancePath item in e.NewItems)
                {
                    var node = new SettingsNodeLibraryPath(item);
                    this.AddNode(node);

                    // Newly added paths start in edit mode so the user can type straight away.
                    node.Annotation.IsReadOnly.Value = false;
                }
            }

            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (LibraryInstancePath removedLibraryConfig in e.OldItems)
                {
                    // The node is matched with Path.Equals. If no child matches, nothing is
                    // removed.
                    var node = this.ChildrenOfType<SettingsNodeLibraryPath>()
                        .FirstOrDefault(child => child.Path.Equals(removedLibraryConfig));

                    if (node != null)
                    {
                        this.RemoveNode(node);
                    }
                }
            }
        }

        /// <summary>
        /// Makes each path node's delete command re-evaluate whether it can execute.
        /// </summary>
        public void RefreshCommands()
        {
            foreach (var item in ChildrenOfType<SettingsNodeLibraryPath>())
            {
                item.CommandDelete.NotifyCanExecuteChanged();
            }
        }
    }
}
