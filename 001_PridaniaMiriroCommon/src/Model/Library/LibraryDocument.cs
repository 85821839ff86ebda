/*
 * Serves as the base for a library view in which non-null providers become child tree nodes, with
 * item commands, folder commands, a search box and a list of items. Selecting a folder, or
 * changing the search text, deselects every item in that folder's provider. It then rebuilds the
 * list from the folder's items whose title contains the search text. After each selection change
 * the item commands re-check whether they can run, and subclasses get a hook. Dispose detaches the
 * providers, clears their selection and disposes the list source.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Pridania.Miriro.Common.Configuration;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Model.Data;
using Pridania.Miriro.Common.Model.Library.Commands;
using Pridania.Miriro.Common.UI;

namespace Pridania.Miriro.Common.Model.Library
{
	/// <summary>
	/// Organization of this class:
	/// 	1) Not yet diversified/Dummy entries: Required by our traits style of programming until we found an actual need for dynamicly adding...
	/// 	2) Fields
	/// 	3) Constructors
	/// 	4) Properties public
	/// 	5) Public methods and commands
	/// 	6) Properties private
	/// 	7) Private methods
	/// 	8) explicit interface implementations
	/// </summary>
	public abstract class LibraryDocument: PridaniaTreeNode, ILibraryDocument
	{
		#region Not diversified, because they are not meant to be added/removed dynamicly
		private readonly LibraryProvider[] _Providers;
		private readonly ObservableCollection<PridaniaTreeNode> _TreeViewSourceCollection;
		private readonly NotifiableObject<VirtualizingCollection<LibraryItem>> _ListViewSource;
		private readonly NotifiableObject<bool> _RecreateListView;
		private readonly PridaniaTreeNodeSelectionWatcher _SelectionWatcher;
		private readonly PridaniaListViewSizer _ListViewSizer;
		private readonly NotifiableObject<string> _SearchText;
		private readonly NotifiableObject<bool> _CanMoveFolder;
		#endregion

		#region Fields
		/// <summary>
		/// Only subclasses can set this value.
		/// </summary>
		private string _HelpLink;
		private readonly CommandCollection _CommandsTree;
		private readonly CommandBase _CommandCleanSearch;
		#endregion

		#region Constructors
		protected LibraryDocument(LibraryProvider[] providers, bool canMoveFolder, Annotation annotation)
			: base(annotation)
		{
			// Null providers are dropped here. At least one must remain, because the constructor
			// later calls First on this array.
			this._Providers = providers.Where(a => a != null).ToArray();
			this._CanMoveFolder=new NotifiableObject<bool>(canMoveFolder);

			foreach(var provider in this._Providers)
			{
				this.AddNode(provider);
			}

			// Item commands act on selected LibraryItems. Delete and clone accept several selected
			// items, while rename needs exactly one.
			this.Commands=new CommandCollection(new CommandBase[]
				{
					new CommandRunForSelectedItems<LibraryItem, CommandDeleteItem>(LocalizedStrings.Instance.TooltipLibraryDelete, PridaniaUiImageUtlConstants.Delete, this, true),
					new CommandRunForSelectedItems<LibraryItem, CommandCloneItem>(LocalizedStrings.Instance.TooltipLibraryClone, PridaniaUiImageUtlConstants.Clone, this, true),

					new CommandRunForSelectedItems<LibraryItem, CommandRenameItem>(LocalizedStrings.Instance.TooltipLibraryRename, PridaniaUiImageUtlConstants.Rename, this, false)
				});
			// Folder commands act on selected LibraryFolders and sit in their own collection,
			// apart from Commands.
			this._CommandsTree=new CommandCollection(new CommandBase[]
				{
					new CommandRunForSelectedItems<LibraryFolder, CommandDeleteFolder>(LocalizedStrings.Instance.TooltipLibraryDelete, PridaniaUiImageUtlConstants.Delete, this, true),
					new CommandRunForSelectedItems<LibraryFolder, CommandRenameFolder>(LocalizedStrings.Instance.TooltipLibraryRename, PridaniaUiImageUtlConstants.Rename, this, false)
				});
			this._SearchText=new NotifiableObject<string>();
			// Each change of the search text re-filters the list for the currently selected
			// folder.
			this._SearchText.PropertyChanged+=this._SearchText_PropertyChanged;

			this._CommandCleanSearch=new RelayCommand(this._CleanSearchCommand_ExecuteCommand, null);

			this._ListViewSizer=new PridaniaListViewSizer(1280, 20, PridaniaFactory.GetInstance<Configuration.Settings>().LibrarySliderZoom.Value);
			// The list stays empty until a folder selection rebuilds it.
			this._ListViewSource=new NotifiableObject<VirtualizingCollection<LibraryItem>>(new VirtualizingCollection<LibraryItem>(new InMemoryItemsProvider<LibraryItem>(), 30));
			this._RecreateListView=new NotifiableObject<bool>();
			this._SelectionWatcher=new PridaniaTreeNodeSelectionWatcher(this);
			PridaniaTreeNodeSelectionWatcher.SelectionChanged+=this.Selection_SelectionChanged;
			PridaniaTreeNodeSelectionWatcher.FolderChanged+=this.Selection_FolderChanged;
			// The tree view gets its own collection, filled from the filtered providers.
			this._TreeViewSourceCollection=new ObservableCollection<PridaniaTreeNode>(Providers.ToArray());
			this.Providers.First().IsExpanded.Value=true;
			this.Providers.First().IsSelected.Value=true;
		}
		#endregion

		#region Properties public
		public LibraryProvider[] Providers
		{
			get { return this._Providers; }
		}

		public ObservableCollection<PridaniaTreeNode> TreeViewSource
		{
			get { return this._TreeViewSourceCollection; }
		}

		public NotifiableObject<VirtualizingCollection<LibraryItem>> ListViewSource
		{
			get { return this._ListViewSource; }
		}
		public NotifiableObject<bool> ListViewSourceResetRequested
		{
			get { return this._RecreateListView; }
		}
		public PridaniaTreeNodeSelectionWatcher PridaniaTreeNodeSelectionWatcher
		{
			get { return this._SelectionWatcher; }
		}

		public PridaniaListViewSizer PridaniaListViewSizer
		{
			get { return this._ListViewSizer; }
		}

		public NotifiableObject<string> SearchText
		{
			get { return this._SearchText; }
		}

		public NotifiableObject<bool> CanMoveFolders
		{
			get { return this._CanMoveFolder; }
		}

		public string HelpLink
		{
			get
			{
				return this._HelpLink;
			}

			protected set
			{
				this._HelpLink=value;
			}
		}

		public CommandCollection CommandsTree
		{
			get { return this._CommandsTree; }
		}

		public CommandBase CleanSearchCommand
		{
			get { return this._CommandCleanSearch; }
		}

		/// <summary>
		/// Finds the first selected folder among this document's nodes. If no folder is selected,
		/// nothing happens.
		/// </summary>
		private void Selection_FolderChanged()
		{
			var selectedNode=this.AllNodes().OfType<LibraryFolder>().FirstOrDefault(a => a.IsSelected.Value);
			if(selectedNode!=null)
			{
				this.Selection_SelectionChanged(selectedNode);
			}
		}

		/// <summary>
		/// Runs at the end of every selection handling, with the node's provider, or with null for
		/// both arguments when no node was given.
		/// </summary>
		protected virtual void OnProvider_SelectionChanged(LibraryProvider root, PridaniaTreeNode node)
		{
		}

		/// <summary>
		/// Rebuilding only happens for a selected folder. A selected item just expands its parent.
		/// The command notifications and the hook run in every case, including a null node.
		/// </summary>
		private void Selection_SelectionChanged(PridaniaTreeNode node)
		{
			if(node!=null)
			{
				if(node.IsSelected.Value)
				{
					if(node is LibraryFolder)
					{
						// The flag goes to false before the rebuild and back to true after it, so
						// every rebuild ends with a change to true.
						this.ListViewSourceResetRequested.Value=false;
						// Items are deselected across the folder's whole provider, not only this
						// folder, so no item outside the new list stays selected.
						foreach(var item in node.ThisOrParentOfType<LibraryProvider>().AllChildrenOfType<LibraryItem>().Where(a => a.IsSelected.Value))
						{
							item.IsSelected.Value=false;
						}

						// For example, with items titled "Red Frame" and "Blue" and a search text
						// of "red", only "Red Frame" is listed, since the match ignores case.
						this.ListViewSource.Value=new VirtualizingCollection<LibraryItem>(
							new InMemoryItemsProvider<LibraryItem>(
								node.AllChildrenOfType<LibraryItem>().Where(this.SearchPredicateQuickStyle)), 30);
						this.ListViewSourceResetRequested.Value=true;
					}
					if(node is LibraryItem)
					{
						node.Parent.IsExpanded.Value=true;
					}
				}
			}
			foreach(var command in this.Commands)
			{
				command.NotifyCanExecuteChanged();
			}

			this.OnProvider_SelectionChanged(node?.ThisOrParentOfType<LibraryProvider>(), node);
		}

		// ReSharper disable once InconsistentNaming
		private void _SearchText_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// This searches every provider for the first selected folder. If none is found, the
			// null is passed on, so only the commands and the hook are updated.
			var selectedNode=this.Providers.SelectMany(a => a.AllNodes().OfType<LibraryFolder>()).FirstOrDefault(a => a.IsSelected.Value);
			this.Selection_SelectionChanged(selectedNode);
		}

		public override void Dispose()
		{
			foreach(var provider in this.Providers.ToList())
			{
				// The provider is removed from this node first, and its own nodes are then
				// deselected.
				this.RemoveNode(provider);
				// clear selected node(s) to set next node to selected, so there's always one selected item...(besides, that the user did not see an empty screen)
				foreach(var node in provider.AllNodes(a => a.IsSelected.Value))
				{
					node.IsSelected.Value=false;
				}
			}
			this.ListViewSource.Value.Dispose();
			// After disposal the list source holds null.
			this.ListViewSource.Value=null;
		}

		// ReSharper disable once InconsistentNaming
		private void _CleanSearchCommand_ExecuteCommand()
		{
			// Changing the text raises the search handler, which rebuilds the list for the
			// selected folder.
			this.SearchText.Value=string.Empty;
		}

		private bool SearchPredicateQuickStyle(LibraryItem a)
		{
			// Matching uses only the item's title.
			return a.Annotation.Title.Value.ContainsIgnoreCase(this.SearchText.Value);
		}
		#endregion
	}
}
