using System;
using System.Globalization;
using System.Windows.Data;

namespace Pridania.Miriro.Common.Forms.Controls.WPF
{
	/// <summary>
	/// Implements a custom type converter (i.e., from double to double)
	/// </summary>
	/// <see cref="https://stackoverflow.com/questions/11409039/the-relation-between-the-arrow-button-heigh-and-the-scrollviewer-in-wpf"/>
	/// <seealso cref="System.Windows.Data.ValueConversion(Type, Type)" />
	[ValueConversion(typeof(Double), typeof(Double))]
	public class BtnHeightConverter : IValueConverter
	{
		/// <summary>
		/// Converts a value.
		/// </summary>
		/// <param name="value">The value produced by the binding source.</param>
		/// <param name="targetType">The type of the binding target property.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns>
		/// A converted value. If the method returns null, the valid null value is used.
		/// </returns>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Halves the bound height, e.g. 40.0 gives 20.0. The value must be a boxed double: an
			// int throws InvalidCastException and null throws NullReferenceException.
			return (double)value / 2;
		}

		/// <summary>
		/// ConvertBacks a value.
		/// </summary>
		/// <param name="value">The value that is produced by the binding target.</param>
		/// <param name="targetType">The type to convert to.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns>
		/// A converted value. If the method returns null, the valid null value is used.
		/// </returns>
		/// <exception cref="NotImplementedException"></exception>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Conversion is one-way; use only in bindings that never write back to the source.
			throw new NotImplementedException();
		}
	}
}
