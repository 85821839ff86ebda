/*
 * A WPF number box built in code: a right-aligned text box beside two stacked repeat buttons.
 * Value is a two-way dependency property. The buttons, the Up and Down keys and committed text all
 * change it by setting Value. Its change callback then rewrites the text and raises the bubbling
 * ValueChanged event, so every path ends in the same refresh. Typed text only reaches Value when
 * the box loses focus or Enter is pressed.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Pridania.Miriro.Common.Forms.Controls.WPF
{
    /// <summary>
    /// Number box with up and down buttons
    /// </summary>
    public class NumericUpDown : UserControl
    {
        /// <summary>
        /// Defaults to 0 and binds two-way unless a binding says otherwise; WPF calls
        /// OnValueChanged only when the effective value really changes.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            nameof(Value),
            typeof(double),
            typeof(NumericUpDown),
            new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

        public static readonly DependencyProperty IncrementProperty = DependencyProperty.Register(
            nameof(Increment),
            typeof(double),
            typeof(NumericUpDown),
            new FrameworkPropertyMetadata(1d));

        /// <summary>
        /// Bubbles, so a parent element can handle changes of any NumericUpDown inside it.
        /// </summary>
        public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent(
            nameof(ValueChanged),
            RoutingStrategy.Bubble,
            typeof(RoutedPropertyChangedEventHandler<double>),
            typeof(NumericUpDown));

        private readonly TextBox _textBox;

        public NumericUpDown()
        {
            this._textBox = new TextBox { VerticalContentAlignment = VerticalAlignment.Center, TextAlignment = TextAlignment.Right };
            this._textBox.LostFocus += (sender, e) => this.CommitText();
            this._textBox.KeyDown += this.OnTextKeyDown;

            // RepeatButtons keep raising Click while held, so holding one steps repeatedly; e.g.
            // Value 2 with Increment 0.5 becomes 2.5, 3, 3.5.
            var up = new RepeatButton { Content = "\u25B2", FontSize = 6, Padding = new Thickness(2, 0, 2, 0) };
            up.Click += (sender, e) => this.Value += this.Increment;
            var down = new RepeatButton { Content = "\u25BC", FontSize = 6, Padding = new Thickness(2, 0, 2, 0) };
            down.Click += (sender, e) => this.Value -= this.Increment;

            var buttons = new Grid();
            buttons.RowDefinitions.Add(new RowDefinition());
            buttons.RowDefinitions.Add(new RowDefinition());
            Grid.SetRow(down, 1);
            buttons.Children.Add(up);
            buttons.Children.Add(down);

            var root = new Grid();
            root.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            root.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            Grid.SetColumn(buttons, 1);
            root.Children.Add(this._textBox);
            root.Children.Add(buttons);

            this.Content = root;
            // The default 0 never fires the change callback, so the text is filled here once.
            this.UpdateText();
        }

        /// <summary>
        /// Raised when <see cref="Value"/> has changed
        /// </summary>
        public event RoutedPropertyChangedEventHandler<double> ValueChanged
        {
            add => this.AddHandler(ValueChangedEvent, value);
            remove => this.RemoveHandler(ValueChangedEvent, value);
        }

        public double Value
        {
            get => (double)this.GetValue(ValueProperty);
            set => this.SetValue(ValueProperty, value);
        }

        public double Increment
        {
            get => (double)this.GetValue(IncrementProperty);
            set => this.SetValue(IncrementProperty, value);
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (NumericUpDown)d;
            control.UpdateText();
            control.RaiseEvent(new RoutedPropertyChangedEventArgs<double>((double)e.OldValue, (double)e.NewValue, ValueChangedEvent));
        }

        private void OnTextKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                // Enter commits without being marked handled; Up and Down are marked handled so
                // the text box doesn't also move the caret.
                case Key.Enter:
                    this.CommitText();
                    break;
                case Key.Up:
                    this.Value += this.Increment;
                    e.Handled = true;
                    break;
                case Key.Down:
                    this.Value -= this.Increment;
                    e.Handled = true;
                    break;
            }
        }

        private void CommitText()
        {
            // Parses with the current culture to match UpdateText, e.g. "1,5" gives 1.5 in a
            // German culture; NumberStyles.Float accepts no thousands separators.
            if (double.TryParse(this._textBox.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out var value))
            {
                this.Value = value;
            }
            // Always rewrites the text: unparsable input such as "abc" falls back to the current
            // Value, and an equal number like "1,50" gets no change callback but is still shown as
            // "1,5".
            this.UpdateText();
        }

        private void UpdateText()
        {
            this._textBox.Text = this.Value.ToString(CultureInfo.CurrentCulture);
        }
    }
}
