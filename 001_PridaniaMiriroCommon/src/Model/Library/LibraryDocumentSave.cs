/*
 * Backs a save dialog that stores the current PowerPoint selection as a library item of type T, or
 * as a folder bundle, inside one of several library provider trees. The constructor attaches the
 * providers as children, builds the Save and Cancel commands, and subscribes to a selection
 * watcher, so clicking a tree node fills Name, Group and the current selection. Any change to
 * Name, Group or IsSavingAsFolder reruns UpdateValidity, which sets a hint text and colour.
 * CanSave reads only that colour. Save finds or creates the target folder and item, hands the item
 * to SaveCore, closes the dialog and refreshes the context menu and callout.
 */
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Forms.Library;
using Pridania.Miriro.Common.Model.Data;
using Pridania.Miriro.Common.Model.Library.Commands;
using Pridania.Miriro.Common.Service;
using Pridania.Miriro.Common.UI;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using System.Windows.Media;

namespace Pridania.Miriro.Common.Model.Library
{
    /// <summary>
    /// Subclasses can override SaveBundle, CreateItemCore and SaveCore. The base SaveBundle is
    /// empty, so a folder save does nothing beyond closing the dialog and refreshing unless a
    /// subclass supplies it.
    /// </summary>
    public class LibraryDocumentSave<T> : PridaniaTreeNode, ILibraryDocumentSave where T : LibraryItem
    {
        private readonly LibraryProvider[] _providers;
        private readonly System.Drawing.Image _image;
        private readonly bool _isFolderGroup;
        private readonly ObservableCollection<PridaniaTreeNode> _treeViewSource;

        private ObservableCollection<string> _availableGroups;
        private readonly NotifiableObject<string> _name;
        private readonly NotifiableObject<string> _group;
        private readonly NotifiableObject<string> _hintText;
        private readonly NotifiableObject<Brush> _hintBrush;
        private readonly NotifiableObject<System.Windows.Media.Imaging.BitmapImage> _preview;
        private string _helpLink;
        private readonly PridaniaTreeNodeSelectionWatcher _pridaniaTreeNodeSelectionWatcher;
        private NotifiableObject<bool> _isSavingAsFolder;
        private NotifiableObject<bool> _canSaveAsFolder;
        private NotifiableObject<bool> _saveAsFolderVisible;
        private RelayCommand _commandEnter;
        private RelayCommand _commandEscape;
        private readonly CommandCollection _commandsTree;
        /// <summary>
        /// The last node reported by the selection watcher. Save uses its runtime type to choose
        /// between overwriting it, adding to a folder, or throwing.
        /// </summary>
        protected LibraryNode _currentSelection;

        /// <summary>
        /// providers must hold at least one non-null entry, because First() on the filtered array
        /// throws InvalidOperationException when it is empty.
        /// </summary>
        public LibraryDocumentSave(LibraryProvider[] providers, System.Drawing.Image image, bool isFolderGroup, string name) : base(new Annotation(name))
        {
            _preview = new NotifiableObject<System.Windows.Media.Imaging.BitmapImage>(image.ToBitmapImage());

            _name = new NotifiableObject<string>();
            _group = new NotifiableObject<string>();
            IsSavingAsFolder = new NotifiableObject<bool>(false);
            CanSaveAsFolder = new NotifiableObject<bool>(false);
            SaveAsFolderVisible = new NotifiableObject<bool>(false);

            _hintText = new NotifiableObject<string>();
            _hintBrush = new NotifiableObject<Brush>();

            CommandEscape = new RelayCommand(PridaniaLibrarySaveFormNew.HideDialog) { Annotation = new Annotation(Labels.dialog_cancel) };
            // Save is enabled only while CanSave holds, and UpdateValidity re-signals this after
            // every edit.
            CommandEnter = new RelayCommand(Save, CanSave) { Annotation = new Annotation(Labels.dialog_save) };
            Commands.Add(CommandEnter);
            Commands.Add(CommandEscape);

            // Null providers are dropped and the order is kept, so the first non-null provider is
            // the one expanded and selected below.
            _providers = providers.Where(a => a != null).ToArray();
            foreach (var provider in _providers)
            {
                AddNode(provider);
            }

            _image = image;
            _isFolderGroup = isFolderGroup;
            if (IsFolderGroup)
            {
                // With folder groups, the group list starts with the folder names of the first
                // provider only. Selection changes later refill it from whichever provider holds
                // the selected node.
                AvailableGroups = new ObservableCollection<string>(_providers.First().AllNodes().OfType<LibraryFolder>().Select(a => a.Name));
            }
            else
            {
                AvailableGroups = new ObservableCollection<string>();
            }

            // Editing any of these three values reruns validation, which refreshes the hint and
            // the enabled state of the Enter command.
            Group.PropertyChanged += (a, b) => UpdateValidity();
            Name.PropertyChanged += (a, b) => UpdateValidity();
            IsSavingAsFolder.PropertyChanged += (a, b) => UpdateValidity();

            _treeViewSource = new ObservableCollection<PridaniaTreeNode>(_providers.ToArray());
            // Tree context commands that act on the selected LibraryFolder nodes of this document.
            _commandsTree = new CommandCollection(new CommandBase[]
            {
                new CommandRunForSelectedItems<LibraryFolder, CommandDeleteFolder>(Labels.cm_delete, PridaniaUiImageUtlConstants.Delete, this, true),
                new CommandRunForSelectedItems<LibraryFolder, CommandRenameFolder>(Labels.cm_rename, PridaniaUiImageUtlConstants.Rename, this, false),
            });

            _pridaniaTreeNodeSelectionWatcher = new PridaniaTreeNodeSelectionWatcher(this);
            PridaniaTreeNodeSelectionWatcher.SelectionChanged += OnPridaniaTreeNodeSelectionWatcher_OnSelectionChanged;
            PridaniaTreeNodeSelectionWatcher.FolderChanged += OnPridaniaTreeNodeSelectionWatcher_OnFolderChanged;

            // Runs after the watcher handlers are attached, so any selection notification raised
            // here reaches them and seeds Group.
            _providers.First().IsExpanded.Value = true;
            _providers.First().IsSelected.Value = true;
        }

        public LibraryProvider[] Providers
        {
            get { return _providers; }
        }

        protected LibraryProvider CurrentProvider
        {
            get
            {
                // Takes the first selected node across all providers and walks up to its provider.
                // This throws InvalidOperationException when nothing is selected, because First()
                // has no default.
                return Providers
                    .SelectMany(a => a.AllNodes())
                    .Where(a => a.IsSelected.Value)
                    .First()
                    .ThisOrParentOfType<LibraryProvider>();
            }
        }

        public System.Drawing.Image Image
        {
            get { return _image; }
        }

        public bool IsFolderGroup
        {
            get { return _isFolderGroup; }
        }

        public ObservableCollection<PridaniaTreeNode> TreeViewSource
        {
            get { return _treeViewSource; }
        }

        public ObservableCollection<string> AvailableGroups
        {
            get { return _availableGroups; }
            set { _availableGroups = value; }
        }

        public NotifiableObject<string> Name
        {
            get { return _name; }
        }

        public NotifiableObject<string> Group
        {
            get { return _group; }
        }

        public NotifiableObject<string> HintText
        {
            get { return _hintText; }
        }

        public NotifiableObject<Brush> HintBrush
        {
            get { return _hintBrush; }
        }

        public NotifiableObject<System.Windows.Media.Imaging.BitmapImage> Preview
        {
            get { return _preview; }
        }

        public string HelpLink
        {
            get { return _helpLink; }
            set { _helpLink = value; }
        }

        public PridaniaTreeNodeSelectionWatcher PridaniaTreeNodeSelectionWatcher
        {
            get { return _pridaniaTreeNodeSelectionWatcher; }
        }

        public NotifiableObject<bool> IsSavingAsFolder
        {
            get { return _isSavingAsFolder; }
            set { _isSavingAsFolder = value; }
        }

        public NotifiableObject<bool> CanSaveAsFolder
        {
            get { return _canSaveAsFolder; }
            set { _canSaveAsFolder = value; }
        }

        public NotifiableObject<bool> SaveAsFolderVisible
        {
            get { return _saveAsFolderVisible; }
            set { _saveAsFolderVisible = value; }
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

        public CommandCollection CommandsTree
        {
            get { return _commandsTree; }
        }

        private void OnPridaniaTreeNodeSelectionWatcher_OnFolderChanged()
        {
            // Takes the first selected node in provider order. If nothing is selected, Group is
            // left unchanged. Group receives the node's displayed title, not its Name.
            var currentSelection = Providers.SelectMany(a => a.AllNodes()).FirstOrDefault(a => a.IsSelected.Value);
            if (currentSelection != null)
            {
                Group.Value = currentSelection.Annotation.Title.Value;
                if (Group.Value == null)
                {
                    Group.Value = currentSelection.Annotation.Title.Value;
                }
            }
        }

        private void OnPridaniaTreeNodeSelectionWatcher_OnSelectionChanged(PridaniaTreeNode selectedItem)
        {
            // The hard cast expects every watched node to be a LibraryNode. Anything else throws
            // InvalidCastException.
            var item = (LibraryNode)selectedItem;

            if (IsFolderGroup)
            {
                // The groups are rebuilt from the provider that owns the new selection, so
                // switching providers swaps the list of folder names.
                AvailableGroups.Clear();
                AvailableGroups.AddRange(item.ThisOrParentOfType<LibraryProvider>().AllNodes().OfType<LibraryFolder>().Select(a => a.Name));
            }

            // Only item selections overwrite Name, so selecting a folder keeps whatever name the
            // user typed. Group always follows the folder of the node.
            if (item is LibraryItem)
            {
                Name.Value = item.Name;
            }
            Group.Value = item.Folder.Name;
            _currentSelection = item;
        }

        private void UpdateValidity()
        {
            // Validation starts from an empty black hint and each branch below only overrides it,
            // so a name that passes every check clears any earlier error.
            _hintText.Value = string.Empty;
            _hintBrush.Value = System.Windows.Media.Brushes.Black;

            // Checks run in priority order and only the first one that fails sets the hint: empty
            // name, then invalid path characters in the name or group, then a name clash.
            if (string.IsNullOrEmpty(Name.Value))
            {
                _hintText.Value = Labels.dialog_save_1st_long;
                _hintBrush.Value = System.Windows.Media.Brushes.Red;
            }
            else if (PathExtensions.ContainsInvalidCharacters(Name.Value) || PathExtensions.ContainsInvalidCharacters(Group.Value))
            {
                _hintText.Value = Labels.dialog_save_2nd;
                _hintBrush.Value = System.Windows.Media.Brushes.Red;
            }
            else
            {
                if (IsSavingAsFolder.Value)
                {
                    var node = Providers.SelectMany(a => a.AllNodes()).FirstOrDefault(a => a.IsSelected.Value);
                    // A folder save clashes when the folder holding the selected node already has
                    // a child folder of the same name, compared case-insensitively. For example,
                    // the name "Q1" with an existing sibling "q1" turns the hint red.
                    if (node != null && node.ThisOrParentOfType<LibraryFolder>().ChildrenOfType<LibraryFolder>().FirstOrDefault(a => a.Name.EqualsIgnoreCaseSafe(Name.Value)) != null)
                    {
                        _hintText.Value = Labels.dialog_save_3st;
                        _hintBrush.Value = System.Windows.Media.Brushes.Red;
                    }
                }
                else
                {
                    // An item save searches every provider for an item of the same name in a
                    // folder whose name equals Group, so a match in another provider also counts.
                    var matching = Providers.SelectMany(a => a.AllNodes().OfType<LibraryItem>()).FirstOrDefault(a => a.Name.EqualsIgnoreCaseSafe(Name.Value) && a.Folder.Name.EqualsIgnoreCaseSafe(Group.Value));
                    if (matching != null)
                    {
                        _hintText.Value = Labels.dialog_save_4th;
                        // Blue marks an overwrite warning. CanSave rejects only red, so saving
                        // stays enabled and Save reuses the existing item.
                        _hintBrush.Value = System.Windows.Media.Brushes.Blue;
                    }
                }
            }

            // Requeries CanExecute on each command so CommandEnter picks up the new hint colour.
            foreach (var command in Commands)
            {
                command.NotifyCanExecuteChanged();
            }
        }

        protected bool CanSave()
        {
            // Compares against the shared Brushes.Red instance that UpdateValidity assigns.
            return HintBrush.Value != System.Windows.Media.Brushes.Red;
        }


        protected virtual void SaveBundle()
        {
        }

        protected virtual void Save()
        {
            if (IsSavingAsFolder.Value)
            {
                SaveBundle();
            }
            else
            {
                T selectedItem = default(T);
                // The item is overwritten in place only when the selected node is a T whose name
                // still matches the typed name, case-insensitively.
                if (_currentSelection is T && ((T)_currentSelection).Name.EqualsIgnoreCaseSafe(Name.Value))
                {
                    selectedItem = (T)_currentSelection;
                }
                else if (_currentSelection is T || _currentSelection is LibraryFolder)
                {
                    // another item's name: saved into its folder, or the group's, as from a selected folder
                    LibraryFolder folder = null;
                    var selectedFolder = _currentSelection as LibraryFolder ?? ((T)_currentSelection).ParentOfType<LibraryFolder>();
                    // If this folder's name already matches Group, it is used directly. Otherwise
                    // the same provider is searched, including the provider itself, for a folder
                    // named Group. When none is found, a new folder is added. For example, Group
                    // "Charts" with no such folder creates one using the provider's item type and
                    // read-only flag.
                    if (selectedFolder.Name.EqualsIgnoreCaseSafe(Group.Value))
                    {
                        folder = selectedFolder;
                    }
                    else
                    {
                        var provider = selectedFolder.ThisOrParentOfType<LibraryProvider>();
                        folder = provider.ThisOrChildrenOfType<LibraryFolder>().FirstOrDefault(a => a.Name.EqualsIgnoreCaseSafe(Group.Value));
                        if (folder == null)
                        {
                            folder = new LibraryFolder(Group.Value, provider.LibraryItemType, provider.IsReadonly);
                            provider.AddNode(folder);
                        }
                    }

                    // Inside the chosen folder, an existing T with the typed name is reused.
                    // Otherwise CreateItemCore builds a new one and it is added, so saving twice
                    // under one name updates the item rather than duplicating it.
                    selectedItem = folder.ChildrenOfType<T>().FirstOrDefault(a => a.Name.EqualsIgnoreCaseSafe(Name.Value));
                    if (selectedItem == null)
                    {
                        selectedItem = CreateItemCore();
                        folder.AddNode(selectedItem);
                    }
                }
                else
                {
                    // Reached when the selection is neither a T nor a LibraryFolder, including
                    // when nothing has been selected and _currentSelection is null.
                    throw new NotImplementedException(Labels.Library_todo);
                }

                // The dialog's image becomes the thumbnail for both new and overwritten items
                // before SaveCore writes the content.
                selectedItem.Thumbnail = Image;
                SaveCore(selectedItem);
            }

            // Runs after both item and folder saves. An exception thrown above skips the close and
            // both refreshes.
            PridaniaLibrarySaveFormNew.HideDialog();
            PridaniaFactory.GetInstance<IRefreshService>().RefreshContextMenu(true);
            PridaniaFactory.GetInstance<IRefreshService>().RefreshCallout();
        }

        protected virtual T CreateItemCore()
        {
            // Default creation asks the factory for a T built from the typed name and the dialog
            // image.
            return PridaniaFactory.CreateByType<T>(Name.Value, Image);
        }

        protected virtual void SaveCore(T selectedItem)
        {
            // The content comes from the shape selection returned by the selection service, not
            // from the dialog fields.
            selectedItem.UpdateFromShapeRange(PridaniaFactory.GetInstance<ISelectionService>().Selection());
        }

        public override void Dispose()
        {
            // Detaches each provider from this node and clears the selection across its tree, so
            // its nodes do not stay selected after this document is disposed.
            foreach (var provider in Providers.ToArray())
            {
                RemoveNode(provider);
                foreach (var node in provider.AllNodes(a => a.IsSelected.Value))
                {
                    node.IsSelected.Value = false;
                }
            }
            base.Dispose();
        }
    }
}
