/*
 * Lets a ListView start a drag-and-drop move of its selected item once the mouse, held with the
 * left button, moves more than 10 units from where it was pressed. The press records the start
 * point and arms the drag unless it landed on a scrollbar. A mouse-up disarms it. Mouse moves
 * check the distance and pass the selected item to DragDrop as a LibraryNode.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Model.Data;
using Pridania.Miriro.Common.Model.Library;
using Microsoft.Xaml.Behaviors;

namespace Pridania.Miriro.Common.UI.Behaviors
{
    public class ListViewDragAndDropBehavior : Behavior<ListView>
    {
        private Point startPoint;
        private bool dragStarted;

        public ListViewDragAndDropBehavior()
        {
        }

        protected override void OnAttached()
        {
            // Preview events are used so the press and release are seen even when child elements
            // such as items handle them.
            AssociatedObject.PreviewMouseLeftButtonDown += AssociatedObject_PreviewMouseLeftButtonDown;
            AssociatedObject.PreviewMouseUp += AssociatedObject_PreviewMouseUp;
            AssociatedObject.MouseMove += AssociatedObject_MouseMove;
        }

        private void AssociatedObject_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            dragStarted = false;
        }

        /// <summary>
        /// The sender is the ListView itself, because the handler is attached to AssociatedObject.
        /// </summary>
        private void AssociatedObject_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                //list view offset
                this.startPoint = e.GetPosition(AssociatedObject);

                var item = (UIElement)sender;

                // Pressing on a scrollbar does not arm a drag, so dragging a scrollbar scrolls the
                // list without starting a drag-and-drop.
                dragStarted = !WpfUtils.IsMouseOver<ScrollBar>(item, e.GetPosition(item));
            }
        }

        private void AssociatedObject_MouseMove(object sender, MouseEventArgs e)
        {
            // A drag needs more than 10 units of movement on either axis. From a press at (5,5),
            // moving to (16,5) gives 11 and starts it; moving to (15,5) gives exactly 10 and does
            // not.
            if (e.LeftButton == MouseButtonState.Pressed && dragStarted)
            {
                //list view offset
                var position = e.GetPosition(AssociatedObject);

                //Get the drag delta
                if (Math.Abs(position.X - startPoint.X) > 10 || Math.Abs(position.Y - startPoint.Y) > 10)
                {
                    // The selected item is cast to LibraryNode, which throws InvalidCastException
                    // for any other item type. DoDragDrop blocks until the drop finishes.
                    if (AssociatedObject.SelectedItem != null)
                    {
                        //create the data to be sent
                        var dataObject = new DataObject(typeof(LibraryNode), (LibraryNode)AssociatedObject.SelectedItem);
                        //begin the drag
                        DragDrop.DoDragDrop(AssociatedObject, dataObject, DragDropEffects.Move);
                    }
                }
            }
        }
    }
}
