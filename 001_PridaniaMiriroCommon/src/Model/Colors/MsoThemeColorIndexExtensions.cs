/*
 * Converts between Office theme colour indexes and PowerPoint colour scheme indexes by shifting
 * their numeric enum values.
 */
using System;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace Pridania.Miriro.Common.Model.Colors
{
    public static class MsoThemeColorIndexExtensions
    {
        public static MsoThemeColorIndex ToMsoThemeColorIndex(this MsoThemeColorSchemeIndex color)
        {
            int num = (int)color;
            if (num <= 4)
            {
                num += 12;
            }
            return (MsoThemeColorIndex)num;
        }

        public static MsoThemeColorSchemeIndex ToMsoThemeColorSchemeIndex(this MsoThemeColorIndex color)
        {
            int num = (int)color;
            // The result is kept within 1 to 12: 0 becomes 1, and values above 12 lose 12, so 14
            // gives 2.
            if (num < 1)
            {
                num = 1;
            }
            if (num > 12)
            {
                num = Math.Max(num - 12, 1);
            }
            return (MsoThemeColorSchemeIndex)num;
        }

        public static int ToInt(this MsoThemeColorSchemeIndex color)
        {
            // Zero-based position, so 1 gives 0.
            return (int) color - 1;
        }

    }
}
