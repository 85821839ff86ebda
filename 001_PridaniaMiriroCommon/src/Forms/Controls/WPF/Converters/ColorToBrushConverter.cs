/*
 * Turns a model color into a WPF brush for bindings. A TransparentColor becomes a red diagonal
 * stroke drawn as a DrawingBrush, and any other color becomes an opaque solid brush. A bound value
 * that isn't a model color falls back to a fixed color, and only one-way conversion is supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using Pridania.Miriro.Common.Model;
using Pridania.Miriro.Common.Patterns;

namespace Pridania.Miriro.Common.Forms.Controls.WPF.Converters
{
    [ValueConversion(typeof(Model.Color), typeof(Brush))]
    public class ColorToBrushConverter : Singleton<ColorToBrushConverter>, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The as-cast sends null or a value of any other type to the fallback color instead of
            // throwing.
            return this.ConvertColor(value as Model.Color ?? new Model.Color(0xFF848484));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private Brush ConvertColor(Model.Color v)
        {
            Brush brush = null;
            if (v is TransparentColor)
            {
                // A line from (0,15) to (15,0) gives the diagonal, and the DrawingBrush stretches
                // it over the area it paints.
                var line = new System.Windows.Media.LineGeometry();
                line.StartPoint = new Point(0, 15);
                line.EndPoint = new Point(15, 0);
                brush = new DrawingBrush(new GeometryDrawing(
                 System.Windows.Media.Brushes.Red,
                 new Pen(System.Windows.Media.Brushes.Red, 2),
                 line));
            }
            else
            {
                // Alpha is fixed at 255, so this brush is always opaque whatever the model color
                // holds.
                brush = new SolidColorBrush
                {
                     Color = new System.Windows.Media.Color {  A = 255, R = (byte)v.R, G = (byte)v.G, B = (byte)v.B}
                };
            }

            return brush;
        }
    }
}
