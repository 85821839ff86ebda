/*
 * Modal picker for a .NET date/time format string and a culture. It previews the current time
 * rendered with the typed format in the chosen culture and returns the format through Result. The
 * preview is refreshed whenever the text or the culture changes, and OK is enabled only while the
 * text is not blank.
 */
using Pridania.Miriro.Common.Extensions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Forms
{
    /// <summary>
    /// Interaction logic for DateFormatForm.xaml
    /// </summary>
    public partial class DateFormatForm : Window
    {
        private DateTime now;
        private string result;

        public DateFormatForm(string format, int lcid)
        {
            InitializeComponent();

            this.formatComboBox.Text = format;

            this.cultureComboBox.ItemsSource = CultureInfo.GetCultures(CultureTypes.AllCultures);
            this.cultureComboBox.DisplayMemberPath = "EnglishName";
            // The handler is attached before SelectedItem is set, so the selection below already
            // triggers ShowPreview; that preview uses the still-default now and is replaced at the
            // end of the constructor.
            this.cultureComboBox.SelectionChanged += Cb_Language_SelectionChanged;
            this.cultureComboBox.SelectedItem = this.GetCultureByLCID(lcid);

            this.now = DateTime.Now;

            // Separators come from the current thread culture, not the selected one, so the
            // example formats use the user's own separators.
            var dateSeparator = DateTimeFormatInfo.CurrentInfo.DateSeparator;
            var timeSeparator = DateTimeFormatInfo.CurrentInfo.TimeSeparator;

            this.currentTimeLabel.Content = $"Today: {Now.ToString("dddd, d MMMM, yyyy", this.GetCultureByLCID(this.LCID))}";

            var formatExamples = new List<string>();
            formatExamples.Add($@"dd{dateSeparator}MM{dateSeparator}yy");
            formatExamples.Add($@"MM{dateSeparator}dd{dateSeparator}yy");
            formatExamples.Add($@"dd MMM yy");
            formatExamples.Add($@"dddd dd MMMM");
            formatExamples.Add($@"dd{dateSeparator}MM{dateSeparator}yy{dateSeparator}HH{timeSeparator}mm");
            formatExamples.Add($@"dd{dateSeparator}M{dateSeparator}yyyy{dateSeparator}HH{timeSeparator}mm{timeSeparator}ss");
            this.formatComboBox.ItemsSource = formatExamples;
            // Result starts as the incoming format, so closing without OK leaves it unchanged.
            this.SetResult(format);
            this.formatPreviewLabel.Content = $"Your Format: {Now.ToString(format, this.GetCultureByLCID(this.LCID))}";
        }

        public DateTime Now { get => now; }
        public string Result { get => result; }
        private void SetResult(string value)
        {
            this.result = value;
        }
        /// <summary>
        /// Falls back to the current culture's LCID when no CultureInfo is selected.
        /// </summary>
        public int LCID
        {
            get => (this.cultureComboBox.SelectedItem is CultureInfo ci)? ci.LCID : System.Globalization.CultureInfo.CurrentCulture.LCID;
        }
        /// <summary>
        /// Any failure of GetCultureInfo, for example an LCID with no known culture, yields
        /// CurrentCulture instead of an exception.
        /// </summary>
        private CultureInfo GetCultureByLCID(int lcid)
        {
            CultureInfo culture = null;
            try
            {
                culture = CultureInfo.GetCultureInfo(lcid);
            }
            catch
            {
                culture = CultureInfo.CurrentCulture;
            }
            return culture;
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            this.DockInActiveWindow(false);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.formatComboBox.Focus();
        }

        /// <summary>
        /// Pressing Return on non-blank text acts like the OK button.
        /// </summary>
        private void DateFormatTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return && !string.IsNullOrWhiteSpace(this.formatComboBox.Text))
                btnPositive_Click(okButton, null);
        }

        private void DateFormatTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            this.ShowPreview();
        }

        private void Cb_Language_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.ShowPreview();
        }

        /// <summary>
        /// An invalid format string makes ToString throw FormatException, which is shown as an
        /// empty preview; OK still depends only on the text being non-blank.
        /// </summary>
        private void ShowPreview()
        {
            try
            {
                this.formatPreviewLabel.Content = $"Your Format: {Now.ToString(formatComboBox.Text, this.GetCultureByLCID(this.LCID))}";
            }
            catch (FormatException)
            {
                this.formatPreviewLabel.Content = "Your Format: ";
            }
            this.okButton.IsEnabled = !string.IsNullOrWhiteSpace(formatComboBox.Text);
        }

        private void btnPositive_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.SetResult(formatComboBox.Text);
            this.Close();
        }

        /// <summary>
        /// Leaves DialogResult unset, so ShowDialog returns false and Result keeps its initial
        /// value.
        /// </summary>
        private void btnNegative_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
