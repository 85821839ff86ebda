/*
 * Binding converter that passes the bound string to the ToBitmapImage extension and returns its
 * result; converting back returns an empty string.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace Pridania.Miriro.Common.Forms.Controls.WPF.Converters
{
    using Patterns;
    using Extensions;

    [ValueConversion(typeof(string), typeof(BitmapImage))]
    public class StringToBitmapConverter : Singleton<StringToBitmapConverter>, IValueConverter
    {
        #region Interface Methods

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A bound value that isn't a string throws on the cast, while null reaches the
            // extension unchanged.
            return (((string)value).ToBitmapImage());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return( string.Empty);
        }

        #endregion
    }
}
