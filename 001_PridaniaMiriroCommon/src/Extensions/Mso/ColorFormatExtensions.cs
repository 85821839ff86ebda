using Microsoft.Office.Core;

namespace Pridania.Miriro.Common.Extensions.Mso
{
    public static class ColorFormatExtensions
    {
        /// <summary>
        /// Prüft, ob das MsoColorType == RGB ist und mit einer bestimmten OLE Farben übereinstimmt 
        /// </summary>
        /// <param name="format"></param>
        /// <param name="color"></param>
        /// <returns></returns>
        public static bool IsRgbType(this ColorFormat format, int color)
        {
            // Both sides are compared as OLE integers, with red in the lowest byte. Theme colors
            // never match because of the type check.
            return format.Type == MsoColorType.msoColorTypeRGB && format.RGB == color;
        }

        /// <summary>
        /// Apply Color and all related properties
        /// </summary>
        /// <param name="target"></param>
        /// <param name="source"></param>
        public static void ApplyColor(this ColorFormat target, ColorFormat source)
        {
            // Scheme colors copy the theme reference so the target follows the theme. Other types
            // copy the fixed RGB value.
            if (source.Type == MsoColorType.msoColorTypeScheme)
            {
                // Each property is written only when it differs, so an already-matching target
                // gets no property sets.
                if (target.ObjectThemeColor != source.ObjectThemeColor) target.ObjectThemeColor = source.ObjectThemeColor;
            }
            else
            {
                if (target.RGB != source.RGB) target.RGB = source.RGB;
            }
            if (target.Brightness != source.Brightness) target.Brightness = source.Brightness;
            if (target.TintAndShade != source.TintAndShade) target.TintAndShade = source.TintAndShade;
        }
    }
}
