/*
 * Shows an element only when a bound collection has at least a given number of items. The
 * threshold comes from the converter parameter and defaults to 1.
 */
using System;
using System.Globalization;
using System.Collections;
using System.Windows;
using System.Windows.Data;

namespace Pridania.Miriro.Common.Forms.Controls.WPF.Converters
{
    using Properties;
    using Patterns;
    using Extensions;

    [ValueConversion(typeof(IEnumerable), typeof(Visibility))]
    public class CountAtLeastToVisibilityConverter : Singleton<CountAtLeastToVisibilityConverter>, IValueConverter
    {
        #region Interface Methods

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Direct cast, so a bound value that isn't an IEnumerable throws; null passes the cast
            // and ends as Collapsed.
            IEnumerable values = (IEnumerable)value;

            int atLeast = 1;
            // An int parameter is used as is and a numeric string such as "3" is parsed; any other
            // parameter, or text that doesn't parse, keeps 1.
            if (parameter is int)
            {
                atLeast = (int)parameter;
            }
            else if (parameter is string && !String.IsNullOrEmpty((string)parameter))
            {
                int atLeastValue;
                if (Int32.TryParse((string)parameter, out atLeastValue))
                {
                    atLeast = atLeastValue; //- default is 1
                }
            }

            // Example: three items with parameter "2" give Visible, and the same items with "4"
            // give Collapsed.
            return (values != null) && (values.Count() >= atLeast) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (string.Empty);
        }

        #endregion
    }
}
