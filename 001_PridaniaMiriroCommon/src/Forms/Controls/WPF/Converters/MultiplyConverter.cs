/*
 * Multi-binding converter that multiplies every bound value that is a double, starting from 1.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Pridania.Miriro.Common.Forms.Controls.WPF.Converters
{
    public class MultiplyConverter : IMultiValueConverter
    {
        #region Interface Methods
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            double res = 1;
            for (int i = 0; i < values.Length; i++)
            {
                // Other values, such as ints, strings or DependencyProperty.UnsetValue, are
                // skipped rather than failing, so {2.0, "x", 3.0} gives 6.0 and no doubles at all
                // gives 1.
                if (values[i] is double)
                {
                    res = res * (double)values[i];
                }
            }
            return (res);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
