// Stand-in for the PowerPoint object model (Microsoft.Office.Interop.PowerPoint): holds in memory what the add-in sets and reads back.
using System.Collections;
using System.Collections.Generic;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class ColorScheme : IEnumerable
    {
        private readonly List<RGBColor> _colors = new List<RGBColor>();

        // The eight scheme colours follow the theme: light 1, dark 1, light 2, dark 2, then accents 1 to 4.
        internal ColorScheme(ThemeColorScheme theme)
        {
            foreach (MsoThemeColorSchemeIndex index in new[]
            {
                MsoThemeColorSchemeIndex.msoThemeLight1, MsoThemeColorSchemeIndex.msoThemeDark1,
                MsoThemeColorSchemeIndex.msoThemeLight2, MsoThemeColorSchemeIndex.msoThemeDark2,
                MsoThemeColorSchemeIndex.msoThemeAccent1, MsoThemeColorSchemeIndex.msoThemeAccent2,
                MsoThemeColorSchemeIndex.msoThemeAccent3, MsoThemeColorSchemeIndex.msoThemeAccent4,
            })
            {
                _colors.Add(new RGBColor { RGB = theme.Colors(index).RGB });
            }
        }

        public int Count => _colors.Count;

        public RGBColor Colors(PpColorSchemeIndex SchemeColor)
        {
            return _colors[(int)SchemeColor - 1];
        }

        public IEnumerator GetEnumerator()
        {
            return _colors.GetEnumerator();
        }
    }
}
