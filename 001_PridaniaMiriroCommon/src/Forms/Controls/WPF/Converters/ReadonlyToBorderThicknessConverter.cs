/*
 * Gives a border thickness of 1 for editable items and 0 for read-only ones.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Pridania.Miriro.Common.Patterns;

namespace Pridania.Miriro.Common.Forms.Controls.WPF.Converters
{
    [ValueConversion(typeof(bool), typeof(int))]
    public class ReadonlyToBorderThicknessConverter : Singleton<ReadonlyToBorderThicknessConverter>, IValueConverter
    {
        #region Interface Methods

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The bool is unboxed directly, so null throws; false gives 1 and true gives 0,
            // returned as a boxed int.
            return (!((bool)value) ? 1 : 0);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
