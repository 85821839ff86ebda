/*
 * Extension helpers for the Color model: they order theme scheme slots for display, pick shade
 * factors from a colour's lightness, apply one factor to make a lighter or darker variant, and
 * test for hyperlink theme colours. ColorSchemeShadeFactors and ShadedColor work as a pair: every
 * list the first returns has five factors, each fed into the second, so a base colour yields five
 * shades. ShadedColor keeps theme identity, so shades of a theme colour stay ThemeColor instances.
 */
using Pridania.Miriro.Common.Extensions;
using Microsoft.Office.Core;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Media;
using MsoColor = System.Drawing.Color;

namespace Pridania.Miriro.Common.Model.Colors
{
    public static class ColorExtensions
    {
        /// <summary>
        /// LINQ OrderBy is stable; the nested comparer ranks Light1, Dark1, Light2, Dark2 as 1–4,
        /// and every other slot sorts by its own enum number.
        /// </summary>
        public static IEnumerable<MsoThemeColorSchemeIndex> ToUserOrder(this IEnumerable<MsoThemeColorSchemeIndex> colors)
        {
            return colors.OrderBy(a => a, new MsoThemeColorSchemeIndexComparer());
        }

        public static double[] ColorSchemeShadeFactors(this Color color)
        {
            // L is scaled to 0–255 and truncated, e.g. L = 0.1 gives 25 and the dark list; values
            // 51–203 fall through to the final list of three lightenings and two darkenings.
            int light = (int)(color.L * 255);
            if (light == 0)  // Black
            {
                return new double[] { 0.5, 0.35, 0.25, 0.15, 0.05 };
            }
            else if (light >= 1 && light <= 50) // dark Black
            {
                return new double[] { 0.9, 0.75, 0.50, 0.25, 0.10 };
            }
            else if (light >= 204 && light <= 254) // light White
            {
                return new double[] { -0.10, -0.25, -0.50, -0.75, -0.9 };

            }
            else if (light == 255)  // White
            {
                return new double[] { -0.05, -0.15, -0.25, -0.35, -0.50 };
            }
            else // Unknow
            {
                return new double[] { 0.8, 0.6, 0.4, -0.25, -0.5 };
            }
        }

        public static Color ShadedColor(this Color color, double shadeFactor)
        {
            var l = color.L;
            // Positive factors pull lightness toward 1 (l = 0.4, factor 0.5 gives 0.7); negative
            // ones scale it toward 0 (l = 0.8, factor −0.25 gives 0.6); zero leaves it unchanged.
            if (shadeFactor > 0)
            {
                l = 1 - (1 - shadeFactor) * (1 - l);
            }
            else if (shadeFactor < 0)
            {
                l = (1 + shadeFactor) * l;
            }
            if (color is ThemeColor)
            {
                var index = (color as ThemeColor).ThemeColorIndex;
                return ThemeColor.FromHsl(color.H, color.S, l, index, (float)shadeFactor);
            }
            else
            {
                return Color.FromHsl(color.H, color.S, l);
            }
        }

        // Has to be a named color (theme color).  More is currently not possible ...
        public static bool IsHyperlinkColor(this Color color)
        {
            // Only ThemeColor instances can match; a plain Color with the same RGB returns false.
            var themeColor = color as ThemeColor;
            return themeColor != null && (themeColor.ThemeColorIndex == MsoThemeColorIndex.msoThemeColorFollowedHyperlink || themeColor.ThemeColorIndex == MsoThemeColorIndex.msoThemeColorHyperlink);
        }

        public class MsoThemeColorSchemeIndexComparer : Comparer<MsoThemeColorSchemeIndex>
        {
            public override int Compare(MsoThemeColorSchemeIndex x, MsoThemeColorSchemeIndex y)
            {
                return Convert(x) - Convert(y);
            }

            private int Convert(MsoThemeColorSchemeIndex value)
            {
                switch (value)
                {
                    case MsoThemeColorSchemeIndex.msoThemeLight1:
                        return 1;
                    case MsoThemeColorSchemeIndex.msoThemeDark1:
                        return 2;
                    case MsoThemeColorSchemeIndex.msoThemeLight2:
                        return 3;
                    case MsoThemeColorSchemeIndex.msoThemeDark2:
                        return 4;
                    default:
                        return (int)value;


                }
            }
        }
    }
}
