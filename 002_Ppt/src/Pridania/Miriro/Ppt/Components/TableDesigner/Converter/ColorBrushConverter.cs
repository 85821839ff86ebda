/*
 * One-way WPF binding converter that wraps a bound Color in a new SolidColorBrush; converting a
 * brush back to a Color is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Converter
{
  [ValueConversion(typeof(Color), typeof(System.Windows.Media.Brush))]
  public class ColorBrushConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // The unboxing cast throws on null or on any value that is not a Color, rather than
      // returning a fallback.
      return new SolidColorBrush((Color)value);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }
}
