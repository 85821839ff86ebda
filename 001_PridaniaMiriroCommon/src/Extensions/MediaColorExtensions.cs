using System.Globalization;
using System.Windows.Media;

namespace Pridania.Miriro.Common.Extensions
{
    public static class MediaColorExtensions
    {
        /// <summary>
        /// Die Farbe als OLE-Farbwert (wie Office ihn in RGB erwartet), ohne Alpha
        /// </summary>
        public static int ToOle(this Color color)
        {
            return color.R | (color.G << 8) | (color.B << 16);
        }

        /// <summary>
        /// Eine ganz durchsichtige Farbe steht für "keine Farbe gesetzt"
        /// </summary>
        public static bool IsTransparent(this Color color)
        {
            return color.A == 0;
        }

        public static string ToInvariantString(this Color color)
        {
            return color.ToString(CultureInfo.InvariantCulture);
        }

        public static Color FromInvariantString(this string invariant)
        {
            return string.IsNullOrWhiteSpace(invariant) ? Colors.Transparent : (Color)ColorConverter.ConvertFromString(invariant);
        }
    }
}
