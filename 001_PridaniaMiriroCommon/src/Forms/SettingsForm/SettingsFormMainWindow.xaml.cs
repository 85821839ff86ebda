/*
 * Code-behind for a WPF settings window, where a toggle button controls both a hover image's
 * opacity and whether six list views are shown. Clicking the grid unchecks the toggle, and another
 * button closes the window. InitializeComponent must run before any handler, because the handlers
 * use the named XAML elements.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Pridania.Miriro.Common.Forms.SettingsForm
{
    public partial class SettingsFormMainWindow
    {
        public SettingsFormMainWindow()
        {
            // Creates the named XAML elements that every handler below reads or changes.
            InitializeComponent();
        }

        private void Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // If the toggle was checked, this raises its Unchecked event, so any handler attached
            // to that event runs too.
            this.tbtToggleButton.IsChecked = false;
        }

        private void ToggleButton2_OnChecked(object sender, RoutedEventArgs e)
        {
            this.ImageHover.Opacity = .3;
        }

        private void ToggleButton2_OnUnchecked(object sender, RoutedEventArgs e)
        {
            this.ImageHover.Opacity = 1;
        }

        private void ShowToolTips(object sender, MouseEventArgs e)
        {
            // IsChecked is a nullable bool, so a null (indeterminate) state counts as unchecked,
            // and all six lists are made visible.
            if (this.tbtToggleButton.IsChecked != null && (bool) this.tbtToggleButton.IsChecked)
            {
                // Collapsed rather than Hidden, so the hidden lists also give up their layout
                // space.
                ListViewGraph.Visibility = Visibility.Collapsed;
                ListViewVideosAndAnimations.Visibility = Visibility.Collapsed;
                ListViewFormulas.Visibility = Visibility.Collapsed;
                ListViewSmartArt.Visibility = Visibility.Collapsed;
                ListViewText.Visibility = Visibility.Collapsed;
                ListViewTable.Visibility = Visibility.Collapsed;
                return;
            }

            ListViewGraph.Visibility = Visibility.Visible;
            ListViewVideosAndAnimations.Visibility = Visibility.Visible;
            ListViewFormulas.Visibility = Visibility.Visible;
            ListViewSmartArt.Visibility = Visibility.Visible;
            ListViewText.Visibility = Visibility.Visible;
            ListViewTable.Visibility = Visibility.Visible;
        }

        private void btnXLightUp_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
