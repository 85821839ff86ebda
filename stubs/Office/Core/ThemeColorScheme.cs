// Stand-in for the shared Office object model (Microsoft.Office.Core): holds in memory what the add-in sets and reads back.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Core
{
    public class ThemeColorScheme : IEnumerable
    {
        // The Office default theme colours; Office RGB values are 0xBBGGRR.
        private readonly List<ThemeColor> _colors = new[] { 0x000000, 0xFFFFFF, 0x6A5444, 0xE6E6E7, 0xC47244, 0x317DED, 0xA5A5A5, 0x00C0FF, 0xD59B5B, 0x47AD70, 0xC16305, 0x724F95 }
            .Select((rgb, i) => new ThemeColor((MsoThemeColorSchemeIndex)(i + 1), rgb)).ToList();

        public int Count => _colors.Count;

        public ThemeColor Colors(MsoThemeColorSchemeIndex Index)
        {
            return _colors[(int)Index - 1];
        }

        public IEnumerator GetEnumerator()
        {
            return _colors.GetEnumerator();
        }
    }
}
