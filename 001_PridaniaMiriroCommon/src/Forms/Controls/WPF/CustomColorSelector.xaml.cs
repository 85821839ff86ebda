using System;
using System.Windows;
using System.Windows.Controls;
using Pridania.Miriro.Common.Forms.Controls.WPF.ViewModels;
using Color = System.Windows.Media.Color;

namespace Pridania.Miriro.Common.Forms.Controls.WPF
{
    /// <summary>
    /// Interaction logic for CustomColorSelector.xaml:
    /// lets the user pick a colour and its opacity, then reports the choice to the caller.
    /// </summary>
    public partial class CustomColorSelector : UserControl, IDisposable
    {
        private readonly CustomColorSelectorViewModel _viewModel;
        private Action<CustomColorSelector, bool> _closed;

        /// <summary>
        /// Create a colour selector
        /// </summary>
        /// <param name="selectedColor">Colour selected at the start</param>
        /// <param name="closed">Called when the user commits (true) or cancels (false)</param>
        public CustomColorSelector(Color selectedColor, Action<CustomColorSelector, bool> closed)
        {
            _viewModel = new CustomColorSelectorViewModel(selectedColor);
            _closed = closed;

            InitializeComponent();
            DataContext = _viewModel;
        }

        /// <summary>
        /// The selected colour including its opacity
        /// </summary>
        public Color CustomColor
        {
            get { return _viewModel.SelectedColor.Underlying; }
        }

        /// <summary>
        /// Called by the owner when the selector has been shown; moves the focus to the colour list
        /// </summary>
        public void Shown()
        {
            _colors.Focus();
        }

        public void Dispose()
        {
            _closed = null;
            DataContext = null;
        }

        private void OnCommit(object sender, RoutedEventArgs e)
        {
            _closed?.Invoke(this, true);
        }

        private void OnCancel(object sender, RoutedEventArgs e)
        {
            _closed?.Invoke(this, false);
        }
    }
}
