/*
 * Binding converter that casts the bound value to a System.Drawing Image and returns the result of
 * its ToBitmapImage extension; converting back returns an empty string.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using System.Drawing;

namespace Pridania.Miriro.Common.Forms.Controls.WPF.Converters
{
    using Patterns;
    using Extensions;

    [ValueConversion(typeof(string), typeof(BitmapImage))]
    public class ImageToBitmapConverter : Singleton<ImageToBitmapConverter>, IValueConverter
    {
        #region Interface Methods

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value of another type throws on the cast, while null passes it and reaches the
            // extension as is.
            return ( ((Image)value).ToBitmapImage());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return( string.Empty);
        }

        #endregion
    }
}
