// Stand-in for the PowerPoint object model (Microsoft.Office.Interop.PowerPoint): holds in memory what the add-in sets and reads back.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class ColorFormat
    {
        private int _rgb;
        private MsoThemeColorIndex _objectThemeColor = MsoThemeColorIndex.msoNotThemeColor;

        public int RGB
        {
            get { return _rgb; }
            set
            {
                _rgb = value;
                _objectThemeColor = MsoThemeColorIndex.msoNotThemeColor;
                Type = MsoColorType.msoColorTypeRGB;
            }
        }

        public MsoThemeColorIndex ObjectThemeColor
        {
            get { return _objectThemeColor; }
            // RGB keeps its old value here, where PowerPoint's RGB reports the chosen theme color.
            set
            {
                _objectThemeColor = value;
                Type = MsoColorType.msoColorTypeScheme;
            }
        }

        public PpColorSchemeIndex SchemeColor { get; set; } = PpColorSchemeIndex.ppNotSchemeColor;

        public float Brightness { get; set; }

        public float TintAndShade { get; set; }

        public MsoColorType Type { get; private set; } = MsoColorType.msoColorTypeRGB;
    }
}
