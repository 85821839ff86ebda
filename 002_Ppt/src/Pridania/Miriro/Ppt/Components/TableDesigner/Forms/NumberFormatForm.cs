using Microsoft.Office.Tools.Ribbon;
namespace Pridania.Miriro.Ppt.Components.TableDesigner.Forms
{
	using System;
	using System.CodeDom.Compiler;
	using System.Collections.Generic;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using Pridania.Miriro.Common.Extensions;
    using Pridania.Miriro.Ppt.Components.TableDesigner.Model.ColumnsInternal;

    /// <summary>
    /// Interaction logic for NumberFormatForm.xaml
    /// </summary>
    public partial class NumberFormatForm 
	{
		private string _selectedFormat;

		#region Konstruktor

		/// <summary>
		/// Edits a numeric format string and previews it with 1234567.89, both positive and
		/// negative.
		/// </summary>
		public NumberFormatForm(NumberColumn column, string format)
		{
			this.InitializeComponent();

			this.FormatComboBox.Text = format;

			// Invariant separators make the format strings use ',' and '.', which .NET custom
			// numeric formats treat as placeholders and render in the current culture.
			var sep = System.Globalization.CultureInfo.InvariantCulture.NumberFormat.NumberGroupSeparator;
			var decimalSeparator = System.Globalization.CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator;

			double example;

			example = 1234567.89;

			// Zahlenbeispiel formatierung
			this.DefaultFormatLabel.Content = Properties.Localized.Example + example.ToString("###" + sep + "###" + sep + "###" + decimalSeparator + "0");

			// Init Box
			List<string> formate = new List<string>();
			// The first entry is the localized Default label, not a format string.
			formate.Add(Properties.Localized.Default);
			formate.Add("" + sep + "" + 0.ToString());
			// With invariant separators this builds "#,##,###.,.". The next three lines only swap
			// trailing '#' for '0' before the decimal point.
			formate.Add(string.Format("#{1}##{1}###{0}{1}{0}", decimalSeparator, sep));
			formate.Add(string.Format("#{1}##{1}##0{0}{1}{0}", decimalSeparator, sep));
			formate.Add(string.Format("#{1}##{1}#0{0}{1}{0}", decimalSeparator, sep));
			formate.Add(string.Format("#{1}##{1}0{0}{1}{0}", decimalSeparator, sep));
			this.FormatComboBox.ItemsSource = formate;

			// Starts SelectedFormat at the incoming format, so Cancel returns it unchanged.
			FormatChanged(format);

			//Vorschau

			this.SelectedFormatLabel.Content = Properties.Localized.Example + example.ToString(format);
			this.NegativeFormatLabel.Content = Properties.Localized.Example + (-example).ToString(format);
		}

		#endregion

		public string SelectedFormat
		{
			get { return this._selectedFormat; }
		}

		private void FormatChanged(string format)
		{
			// Aktuelles Format
			this._selectedFormat = format;
		}

		/// <summary>
		/// Setzt den Fokus beim Laden auf die Formatauswahl
		/// </summary>
		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			this.FormatComboBox.Focus();
		}

		#region Key-Down-Event

		/// <summary>
		/// Nimmt die keys-Eingabe auf und triggert die Buttons je nachdem welche Taste gedrückt wurde
		/// </summary>
		private void KeyDownEvent(object sender, KeyEventArgs e)
		{
			// Enter only accepts non-blank text, the same rule that enables OK.
			if (e.Key == Key.Return && !System.String.IsNullOrWhiteSpace(this.FormatComboBox.Text))
			{
				// Enter betätigt
				this.OkButton_Click(this.OkButton, null);
			}
		}

		#endregion Key-Down-Event

		/// <summary>
		/// Aktualisiert die Vorschau, wenn sich das Format ändert
		/// </summary>
		private void ComboBox_TextChanged(object sender, TextChangedEventArgs e)
		{
			double example;
			example = 1234567.89;

			// Vorschau
			try
			{
				// An invalid format throws FormatException. The labels then show only the prefix.
				this.SelectedFormatLabel.Content = Properties.Localized.Example + example.ToString(this.FormatComboBox.Text);
				this.NegativeFormatLabel.Content = Properties.Localized.Example + (-example).ToString(this.FormatComboBox.Text);
			}
			catch (System.FormatException)
			{
				this.SelectedFormatLabel.Content = Properties.Localized.Example;
				this.NegativeFormatLabel.Content = Properties.Localized.Example;
			}

			// Format congruent
			this.OkButton.IsEnabled = (!System.String.IsNullOrWhiteSpace(this.FormatComboBox.Text));
		}

		/// <summary>
		/// Übernehme Format und beende den Dialog
		/// </summary>
		private void OkButton_Click(object sender, RoutedEventArgs e)
		{
			// Save and Quit

			this.DialogResult = true;
			// The typed text becomes SelectedFormat only here. Cancel leaves the previous value.
			this.FormatChanged(this.FormatComboBox.Text);
			Close();
		}

		/// <summary>
		/// Schließe den Dialog unter Beibehaltung der Formatierung
		/// </summary>
		private void CancelButton_Click(object sender, RoutedEventArgs e)
		{
			// quit
			Close();
		}

		protected override void OnInitialized(EventArgs e)
		{
			base.OnInitialized(e);
			this.DockInActiveWindow(false);
		}
	}
}
