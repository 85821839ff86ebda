using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Pridania.Miriro.Common.Model.Library;

namespace Pridania.Miriro.Common.Model.Data
{
    /// <summary>
    /// Node of a tree shown in the UI (libraries, settings): children kept in the order of the <see cref="SortingComparer"/>,
    /// selection and expansion state, commands, and messages that bubble up to the root.
    /// </summary>
    public abstract class PridaniaTreeNode : ModelBase
    {
        private readonly ObservableCollection<PridaniaTreeNode> _children = new ObservableCollection<PridaniaTreeNode>();
        private readonly NotifiableObject<bool> _isSelected = new NotifiableObject<bool>(false);
        private readonly NotifiableObject<bool> _isExpanded = new NotifiableObject<bool>(false);
        private readonly NotifiableObject<string> _textBackup = new NotifiableObject<string>();
        private readonly NotifiableObject<bool> _isDraggingOver = new NotifiableObject<bool>(false);
        private PridaniaTreeNode _parent;

        protected PridaniaTreeNode(Annotation annotation)
            : base(annotation)
        {
            Commands = new CommandCollection();
            SortingComparer = LibraryNodeComparer.Instance;
        }

        /// <summary>
        /// Raised for each message sent by this node or one of its children.
        /// </summary>
        public event EventHandler<PridaniaTreeNodeMessage> MessageReceived;

        public PridaniaTreeNode Parent => _parent;

        public ObservableCollection<PridaniaTreeNode> Children => _children;

        public NotifiableObject<bool> IsSelected => _isSelected;

        public NotifiableObject<bool> IsExpanded => _isExpanded;

        /// <summary>
        /// Title before an edit began, to restore it when the edit is cancelled.
        /// </summary>
        public NotifiableObject<string> TextBackup => _textBackup;

        public CommandCollection Commands { get; protected set; }

        public CommandBase CommandEnterKey { get; protected set; }

        public CommandBase CommandEscapeKey { get; protected set; }

        public CommandBase CommandDoubleClick { get; protected set; }

        /// <summary>
        /// Order of the children; null keeps the order in which they were added.
        /// </summary>
        public IComparer<PridaniaTreeNode> SortingComparer { get; protected set; }

        public void AddNode(PridaniaTreeNode node)
        {
            AddNodeRange(new[] { node });
        }

        public void AddNodeRange(IEnumerable<PridaniaTreeNode> nodes)
        {
            var added = nodes.ToArray();
            foreach (var node in added)
            {
                node._parent = this;
                int index = _children.Count;
                if (SortingComparer != null)
                {
                    while (index > 0 && SortingComparer.Compare(_children[index - 1], node) > 0)
                    {
                        index--;
                    }
                }
                _children.Insert(index, node);
            }
            SendMessage(new PridaniaTreeNodeAddedMessage(this, added));
        }

        public void RemoveNode(PridaniaTreeNode node)
        {
            if (_children.Remove(node))
            {
                node._parent = null;
            }
        }

        /// <summary>
        /// Removes and disposes all children.
        /// </summary>
        public void ClearNode()
        {
            foreach (var child in _children.ToArray())
            {
                RemoveNode(child);
                child.Dispose();
            }
        }

        public IEnumerable<T> ChildrenOfType<T>()
        {
            return _children.OfType<T>();
        }

        /// <summary>
        /// All descendants of this node, depth first.
        /// </summary>
        public IEnumerable<PridaniaTreeNode> AllNodes()
        {
            foreach (var child in _children.ToArray())
            {
                yield return child;
                foreach (var descendant in child.AllNodes())
                {
                    yield return descendant;
                }
            }
        }

        public IEnumerable<PridaniaTreeNode> AllNodes(Func<PridaniaTreeNode, bool> predicate)
        {
            return AllNodes().Where(predicate);
        }

        public IEnumerable<T> AllChildrenOfType<T>()
        {
            return AllNodes().OfType<T>();
        }

        public IEnumerable<T> ThisOrChildrenOfType<T>()
        {
            return new[] { this }.Concat(AllNodes()).OfType<T>();
        }

        public T ParentOfType<T>() where T : PridaniaTreeNode
        {
            return _parent?.ThisOrParentOfType<T>();
        }

        public T ThisOrParentOfType<T>() where T : PridaniaTreeNode
        {
            return this as T ?? ParentOfType<T>();
        }

        public void MarkDraggingOver(bool value)
        {
            _isDraggingOver.Value = value;
        }

        /// <summary>
        /// Delivers the message to this node and to each of its parents.
        /// </summary>
        protected void SendMessage(PridaniaTreeNodeMessage message)
        {
            for (var node = this; node != null; node = node._parent)
            {
                node.MessageReceived?.Invoke(this, message);
            }
        }

        public override void Dispose()
        {
            foreach (var child in _children.ToArray())
            {
                child.Dispose();
            }
        }
    }
}
