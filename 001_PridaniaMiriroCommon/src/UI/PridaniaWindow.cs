using System.Windows;
using System.Windows.Input;

namespace Pridania.Miriro.Common.UI
{
    /// <summary>
    /// Base class of the add-in's WPF windows; their own title areas call <see cref="Window_MouseDown"/> to move the window.
    /// </summary>
    public class PridaniaWindow : Window
    {
        /// <summary>
        /// Moves the window while the left mouse button is held down on the element
        /// </summary>
        protected void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left && e.ButtonState == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }
    }
}
