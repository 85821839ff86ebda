/*
 * Turns PowerPoint and Office colour sources into the Color model by routing every public overload
 * into one private builder. Only the two ColorFormat overloads carry brightness and tint through;
 * all others pass zero. Chart colours, raw RGB ints and named RGB always become non-theme colours,
 * while a theme scheme entry's slot is converted with ToMsoThemeColorIndex and decides the kind in
 * the builder.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System.Drawing;
using MsoColor = System.Drawing.Color;

namespace Pridania.Miriro.Common.Model.Colors
{
    public static class ColorFactory
    {
        public static Color Create(Microsoft.Office.Core.ColorFormat colorFormat)
        {
            return Create(colorFormat.RGB, colorFormat.ObjectThemeColor, colorFormat.Brightness, colorFormat.TintAndShade);
        }

        public static Color Create(Microsoft.Office.Interop.PowerPoint.ColorFormat colorFormat)
        {
            return Create(colorFormat.RGB, colorFormat.ObjectThemeColor, colorFormat.Brightness, colorFormat.TintAndShade);
        }

        public static Color Create(Microsoft.Office.Interop.PowerPoint.ChartColorFormat colorFormat)
        {
            return Create(colorFormat.RGB);
        }

        public static Color Create(Microsoft.Office.Core.ThemeColor themeColor)
        {
            return Create(themeColor.RGB, themeColor.ThemeColorSchemeIndex.ToMsoThemeColorIndex(), 0, 0);
        }

        public static Color Create(int rgb)
        {
            return Create(rgb, MsoThemeColorIndex.msoNotThemeColor, 0, 0);
        }

        public static Color Create(int rgb, string name)
        {
            return Create(rgb, MsoThemeColorIndex.msoNotThemeColor, 0, 0, name);
        }

        private static Color Create(int rgb, MsoThemeColorIndex index, float brightness, float tintAndShade, string name = null)
        {
            // A mixed theme index yields null instead of a colour, so callers passing format
            // objects can receive null.
            if (index == MsoThemeColorIndex.msoThemeColorMixed)
            {
                return null;
            }
            var color = Color.PptRgbToArgb(rgb);
            if (index == MsoThemeColorIndex.msoNotThemeColor)
            {
                // The name reaches only plain colours; for theme colours it is dropped.
                return new Color(color, name);
            }
            else
            {
                return new ThemeColor(color, index, brightness, tintAndShade);
            }
        }

    }
}
