// Stand-in for the shared Office object model (Microsoft.Office.Core): holds in memory what the add-in sets and reads back.
namespace Microsoft.Office.Core
{
    public class ThemeColor
    {
        public ThemeColor(MsoThemeColorSchemeIndex index, int rgb)
        {
            ThemeColorSchemeIndex = index;
            RGB = rgb;
        }

        public MsoThemeColorSchemeIndex ThemeColorSchemeIndex { get; }

        public int RGB { get; set; }
    }
}
