/*
 * A colour tied to a theme slot. It keeps an ARGB value for display together with the theme colour
 * index, brightness and tint. Applying it to an Office or PowerPoint colour format sets those
 * three values rather than an RGB. Comparing it with a format checks only the index and the
 * brightness.
 */
using Microsoft.Office.Core;
using PP = Microsoft.Office.Interop.PowerPoint;

namespace Pridania.Miriro.Common.Model
{
    /// <summary>
    /// A colour of the presentation's theme: written to Office as theme colour with brightness and tint.
    /// </summary>
    public class ThemeColor : Color
    {
        public ThemeColor(uint argb, MsoThemeColorIndex themeColorIndex, float brightness, float tintAndShade)
            : base(argb)
        {
            ThemeColorIndex = themeColorIndex;
            Brightness = brightness;
            TintAndShade = tintAndShade;
        }

        public MsoThemeColorIndex ThemeColorIndex { get; }

        public float Brightness { get; }

        public float TintAndShade { get; }

        /// <summary>
        /// Shows brightness as a whole percentage in the current culture's format, e.g.
        /// msoThemeAccent1 with brightness 0.4 shows about as msoThemeAccent1 40%.
        /// </summary>
        public override string ToolTip => $"{ThemeColorIndex} {Brightness:P0}";

        /// <summary>
        /// A shade of the theme colour; <paramref name="brightness"/> is the shade factor.
        /// </summary>
        public static ThemeColor FromHsl(double h, double s, double l, MsoThemeColorIndex themeColorIndex, float brightness)
        {
            // HslToArgb supplies only the display ARGB, and tint is fixed at 0, so the colour
            // written to Office depends on the index and the brightness.
            return new ThemeColor(HslToArgb(h, s, l), themeColorIndex, brightness, 0);
        }

        public override void Apply(ColorFormat colorFormat)
        {
            // Brightness and tint are set after the theme slot, so they are applied on top of the
            // chosen slot.
            colorFormat.ObjectThemeColor = ThemeColorIndex;
            colorFormat.Brightness = Brightness;
            colorFormat.TintAndShade = TintAndShade;
        }

        public override void Apply(PP.ColorFormat colorFormat)
        {
            colorFormat.ObjectThemeColor = ThemeColorIndex;
            colorFormat.Brightness = Brightness;
            colorFormat.TintAndShade = TintAndShade;
        }

        public override bool Compare(ColorFormat colorFormat)
        {
            // The comparison ignores tint and the ARGB value, and it compares brightness with ==,
            // so the value must match exactly.
            return colorFormat.ObjectThemeColor == ThemeColorIndex && colorFormat.Brightness == Brightness;
        }

        public override bool Compare(PP.ColorFormat colorFormat)
        {
            return colorFormat.ObjectThemeColor == ThemeColorIndex && colorFormat.Brightness == Brightness;
        }
    }
}
