/*
 * Builds the colours pane palettes for a presentation, one per design keyed by design name. For
 * each design it reads the slide master's theme scheme colours, corrects the first four against
 * the master's colour scheme, optionally derives five shades per scheme colour, and adds extra
 * colours from settings grouped by their Group value. Two settings flags decide whether the theme
 * and shade sections are filled or left empty.
 */
using Pridania.Miriro.Common.Configuration;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Model.Data;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Pridania.Miriro.Common.Model.Colors
{
    public class ColorPaletteFactory : ModelBase
    {
        public virtual Dictionary<string, ColorPalette> CreateColorPalettes(Presentation presentation)
        {
            var settings = Pridania.Miriro.Common.PridaniaFactory.GetInstance<Configuration.Settings>();
            // This query is deferred, so the hex strings are parsed again each time a palette
            // enumerates it.
            var additionalColors = settings.Colors
                .GroupBy(a => a.Group)
                .Select(a => a.Select(b => Color.Parse(b.Hex, b.Name)));


            return presentation.Designs.ToEnumerable<Design>()
                .ToDictionarySafe(a => a.Name, a =>
                {
                    // Materialised once so the theme section and the shade derivation read the
                    // same colours without querying the master again.
                    var schemeColors = CreateSchemeColors(a.SlideMaster).ToArray();

                    var themeColorsPane = settings.ColorsPane_IsShowThemeColor.Value ?
                        schemeColors : Enumerable.Empty<Color>();

                    var shadedColors = settings.ColorsPane_IsShowShadeColor.Value ?
                        CreateShadedColors(schemeColors).ToArray() : Enumerable.Empty<Color>();

                    return new ColorPalette(themeColorsPane, shadedColors, additionalColors, isReadOnly: false, justColors: true);
                });
        }

        public IEnumerable<Color> CreateSchemeColors(Master master)
        {
            var colors = EnumExtensions.Values<MsoThemeColorSchemeIndex>()
                .ToUserOrder()
                .Select(a => master.Theme.ThemeColorScheme.Colors(a))
                .Select(ColorFactory.Create);

            return PairWithMasterPrimaryColors(colors, master.ColorScheme);
        }

        public IEnumerable<Color> CreateShadedColors(IEnumerable<Color> colors)
        {
            return colors.SelectMany(a => ColorExtensions.ColorSchemeShadeFactors(a).Select(a.ShadedColor));
        }

        private IEnumerable<Color> PairWithMasterPrimaryColors(IEnumerable<Color> colors, ColorScheme colorScheme)
        {
            return colors.Cast<ThemeColor>().PairToLonger(colorScheme.ToEnumerable<RGBColor>().Take(4), (a, b) =>
            {
                // Among the first four theme colours, an RGB that differs from the master colour
                // scheme entry wins while the theme index, brightness and tint are kept; otherwise
                // the theme colour is returned unchanged.
                if (b != null && a.ToPptRgb() != b.RGB)
                {
                    return new ThemeColor(Color.PptRgbToArgb(b.RGB), a.ThemeColorIndex, a.Brightness, a.TintAndShade);
                }
                else
                {
                    return a;
                }

            });
        }
    }
}
