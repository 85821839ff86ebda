/*
 * Backs a picker dialog that lets the user choose one library item of type T from several provider
 * trees. The constructor attaches the non-null providers, builds the Use and Cancel commands, and
 * preselects the first T under the first provider. A selection watcher keeps _currentSelection and
 * the preview in step with the tree, and Use stays enabled only while a T is selected. Save copies
 * that choice to SelectedItem and closes the dialog, so SelectedItem keeps its default when the
 * user cancels.
 */
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Forms.Library;
using Pridania.Miriro.Common.Model.Data;
using Pridania.Miriro.Common.UI;
using System.Collections.ObjectModel;
using System.Linq;

namespace Pridania.Miriro.Common.Model.Library
{
    public class LibraryDocumentSelect<T> :  PridaniaTreeNode, ILibraryDocumentSelect, ILibraryDocument where T : LibraryItem
    {
        private readonly LibraryProvider[] _providers;
        private readonly ObservableCollection<PridaniaTreeNode> _treeViewSource;
        private readonly NotifiableObject<System.Windows.Media.Imaging.BitmapImage> _preview;
        private readonly PridaniaTreeNodeSelectionWatcher _pridaniaTreeNodeSelectionWatcher;
        private RelayCommand _commandEnter;
        private RelayCommand _commandEscape;
        /// <summary>
        /// Tracks the live tree selection. SelectedItem is set from it only when the user confirms.
        /// </summary>
        protected T _currentSelection;
        private T _selectedItem;

        /// <summary>
        /// providers needs at least one non-null entry, because First() throws
        /// InvalidOperationException on an empty array.
        /// </summary>
        public LibraryDocumentSelect(LibraryProvider[] providers, string name) : base(new Annotation(name))
        {
            _preview = new NotifiableObject<System.Windows.Media.Imaging.BitmapImage>();

            CommandEscape = new RelayCommand(PridaniaLibrarySelectFormNew.HideDialog) { Annotation = new Annotation(Labels.dialog_cancel) };
            CommandEnter = new RelayCommand(Save, CanSelect) { Annotation = new Annotation(Labels.dialog_use) };
            Commands.Add(CommandEnter);
            Commands.Add(CommandEscape);

            _providers = providers.Where(a => a != null).ToArray();
            foreach (var provider in Providers)
            {
                AddNode(provider);
            }

            _treeViewSource = new ObservableCollection<PridaniaTreeNode>(Providers.ToArray());

            _pridaniaTreeNodeSelectionWatcher = new PridaniaTreeNodeSelectionWatcher(this);
            PridaniaTreeNodeSelectionWatcher.SelectionChanged += OnPridaniaTreeNodeSelectionWatcher_OnSelectionChanged;

            Providers.First().IsExpanded.Value = true;
            // Only the first provider is searched. If it holds no T, nothing is preselected and
            // Use stays disabled.
            var first = Providers.First().AllChildrenOfType<T>().FirstOrDefault();
            if (first != null)
            {
                first.IsSelected.Value = true;
            }
        }

        public LibraryProvider[] Providers
        {
            get { return _providers; }
        }

        public ObservableCollection<PridaniaTreeNode> TreeViewSource
        {
            get { return _treeViewSource; }
        }
        
        public NotifiableObject<System.Windows.Media.Imaging.BitmapImage> Preview
        {
            get { return _preview; }
        }

        public PridaniaTreeNodeSelectionWatcher PridaniaTreeNodeSelectionWatcher
        {
            get { return _pridaniaTreeNodeSelectionWatcher; }
        }

        public RelayCommand CommandEnter
        {
            get { return _commandEnter; }
            set { _commandEnter = value; }
        }

        public RelayCommand CommandEscape
        {
            get { return _commandEscape; }
            set { _commandEscape = value; }
        }

        public T SelectedItem
        {
            get { return _selectedItem; }
            private set { _selectedItem = value; }
        }

        private void OnPridaniaTreeNodeSelectionWatcher_OnSelectionChanged(PridaniaTreeNode selectedItem)
        {
            // Nodes that are not T, such as folders, clear the current selection but leave the
            // last preview on screen.
            T item = ((LibraryNode)selectedItem) as T;
            if (item != null)
            {
                Preview.Value = item.Thumbnail.ToBitmapImage();
                _currentSelection = item;
            }
            else
            {
                _currentSelection = default(T);
            }
            // Requeries CanExecute so the Use command follows CanSelect.
            foreach (var command in Commands)
            {
                command.NotifyCanExecuteChanged();
            }
        }

        protected bool CanSelect()
        {
            return _currentSelection != null;
        }

        protected void Save()
        {
            SelectedItem = _currentSelection;
            PridaniaLibrarySelectFormNew.HideDialog();
        }

        public PridaniaListViewSizer PridaniaListViewSizer
        {
            get
            {
                throw new System.NotImplementedException(Labels.Library_todo);
            }
        }

        public override void Dispose()
        {
            foreach (var provider in Providers.ToList())
            {
                RemoveNode(provider);
                // Clears the selection in each detached provider tree so its nodes are not left
                // selected.
                foreach (var node in provider.AllNodes(a => a.IsSelected.Value))
                {
                    node.IsSelected.Value = false;
                }
            }
            base.Dispose();
        }
    }
}
