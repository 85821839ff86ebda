/*
 * Attaches drag-enter, drag-over and drag-leave handlers to an element so that the library folder
 * bound to the nearest enclosing TreeViewItem is marked while something is dragged over it.
 * Dispose detaches the same handlers and drops the reference to the element.
 */
using Pridania.Miriro.Common.Model.Data;
using Pridania.Miriro.Common.Model.Library;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Pridania.Miriro.Common.UI.Behaviors
{
    public class TreeViewDragAnDropController<T> : IDisposable where T : FrameworkElement
    {
        private T element;

        public TreeViewDragAnDropController(T element)
        {
            Element = element;

            Element.DragOver += OnDragOverEnter;
            Element.DragEnter += OnDragOverEnter;
            Element.DragLeave += OnDragLeave;
        }

        public T Element
        {
            get => element;
            private set => element = value;
        }

        public void Dispose()
        {
            Element.DragOver -= OnDragOverEnter;
            Element.DragEnter -= OnDragOverEnter;
            Element.DragLeave -= OnDragLeave;

            // T is constrained to FrameworkElement, so default here is null.
            Element = default;
        }

        /// <summary>
        /// The lookup starts from Element, not from the event's source. A LibraryFolder found there
        /// allows a Move, marks the event handled and flags the folder; for any other data context,
        /// the event is left untouched.
        /// </summary>
        public void OnDragOverEnter(object sender, DragEventArgs e)
        {
            var libraryNode = UI.WpfUtils.FindParent<TreeViewItem>(Element)
                              ?.DataContext as LibraryFolder;
            if (libraryNode != null)
            {
                if (libraryNode != null)
                {
                    e.Effects = DragDropEffects.Move;
                    e.Handled = true;
                    libraryNode.MarkDraggingOver(true);
                }
                else
                {
                    e.Effects = DragDropEffects.None;
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// The lookup accepts any PridaniaTreeNode, so the dragging mark is cleared on whatever
        /// tree node is bound, not only on folders.
        /// </summary>
        protected void OnDragLeave(object sender, DragEventArgs e)
        {
            var libraryNode = UI.WpfUtils.FindParent<TreeViewItem>(Element)
                              ?.DataContext as PridaniaTreeNode;
            if (libraryNode != null)
            {
                libraryNode.MarkDraggingOver(false);
            }
        }
    }
}
