using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace Pridania.Miriro.Common.Model.Data
{
    /// <summary>
    /// Watches the selection of every node of a tree, nodes added later included.
    /// </summary>
    public class PridaniaTreeNodeSelectionWatcher
    {
        public PridaniaTreeNodeSelectionWatcher(PridaniaTreeNode root)
        {
            Watch(root);
        }

        /// <summary>
        /// Raised when a node was selected or deselected.
        /// </summary>
        public event Action<PridaniaTreeNode> SelectionChanged;

        /// <summary>
        /// Raised when nodes were added to or removed from a node of the tree.
        /// </summary>
        public event Action FolderChanged;

        private void Watch(PridaniaTreeNode node)
        {
            node.IsSelected.PropertyChanged += (sender, args) => OnSelectionChanged(node);
            node.Children.CollectionChanged += OnChildrenChanged;
            foreach (var child in node.Children.ToArray())
                Watch(child);
        }

        private void OnSelectionChanged(PridaniaTreeNode node)
        {
            SelectionChanged?.Invoke(node);
        }

        private void OnChildrenChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (var node in e.NewItems.OfType<PridaniaTreeNode>())
                    Watch(node);
            }
            FolderChanged?.Invoke();
        }
    }
}
