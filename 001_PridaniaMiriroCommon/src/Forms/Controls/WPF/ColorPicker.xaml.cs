/*
 * Shows the selected color as the control's own background and, on mouse-up, opens a color
 * selector in a popup below the control. SelectedColor lives in an attached dependency property
 * whose change callback repaints the background, and the static Get/Set accessors let XAML set it
 * from a color string. The _popup field holds the open popup so that another mouse-up does nothing
 * while one is showing. The selector's callback and the popup's Closed event both clear that
 * field, so the next click opens a fresh popup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Xaml.Behaviors.Core;
using Color = System.Windows.Media.Color;

namespace Pridania.Miriro.Common.Forms.Controls.WPF
{
    /// <summary>
    /// Interaction logic for ColorPicker.xaml
    /// </summary>
    public partial class ColorPicker
    {
        /// <summary>
        /// Null while no popup is open; ColorPicker_MouseUp checks it so popups don't stack.
        /// </summary>
        private Popup _popup = null;

        public ColorPicker()
        {
            this.InitializeComponent();
            this.PreviewMouseLeftButtonDown += OnButtonClick;
            this.MouseUp += ColorPicker_MouseUp;
        }

        /// <summary>
        /// Registered as attached under the name SelectedColor with Transparent as default; every
        /// change, including one made through SetSelectedColor, runs ValueChangedCallback.
        /// </summary>
        public static readonly DependencyProperty ColorProperty = DependencyProperty.RegisterAttached(
        "SelectedColor",
        typeof(Color),
        typeof(ColorPicker),
        new FrameworkPropertyMetadata(
            System.Windows.Media.Colors.Transparent, ValueChangedCallback));

        public Color SelectedColor
        {
            get
            {
                return (Color)GetValue(ColorProperty);
            }
            set
            {
                SetValue(ColorProperty, value);
            }
        }

        public static Color GetSelectedColor(DependencyObject d)
        {
            return (Color)d.GetValue(ColorProperty);
        }

        /// <summary>
        /// Parses the text with ColorConverter, so forms such as "#FF0000" or a named color work;
        /// text it cannot parse makes ConvertFromString throw.
        /// </summary>
        public static void SetSelectedColor(DependencyObject d, string value)
        {
            d.SetValue(ColorProperty, (Color)ColorConverter.ConvertFromString(value));
        }

        /// <summary>
        /// Builds a new SolidColorBrush from the new value so the control itself always shows the
        /// current pick.
        /// </summary>
        private static void ValueChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ColorPicker).Background = new SolidColorBrush((d as ColorPicker).SelectedColor);
        }

        private void OnButtonClick(object sender, MouseButtonEventArgs e)
        {
        }

        private void ColorPicker_MouseUp(object sender, System.Windows.RoutedEventArgs e)
        {
            if (_popup == null)
            {
                var popup = new Popup();
                // The selector starts from the current color; its callback closes and forgets the
                // popup on any result it reports.
                popup.Child = new CustomColorSelector(this.SelectedColor, (customColorSelector, commit) =>
                {
                    _popup.IsOpen = false;
                    _popup = null;
                });
                // Handles closing from outside, such as a click elsewhere once StaysOpen is false,
                // so the null check above opens a popup again next time.
                popup.Closed += (s, ee) =>
                {
                    _popup = null;
                };
                popup.Placement = PlacementMode.Bottom;
                popup.PlacementTarget = this;
                popup.IsOpen = true;
                popup.StaysOpen = false;
                _popup = popup;
            }
        }
    }
}
