using System.Collections.Generic;
using System.Windows.Media;

namespace Pridania.Miriro.Common.Forms.Controls.WPF.Resources
{
    /// <summary>
    /// Colours offered by the colour selector (the Office standard colours and a grey scale)
    /// </summary>
    public static class DefaultColors
    {
        private static readonly List<Color> _selectableColors = new List<Color>
        {
            Colors.Black,
            Color.FromRgb(0x40, 0x40, 0x40),
            Color.FromRgb(0x7F, 0x7F, 0x7F),
            Color.FromRgb(0xBF, 0xBF, 0xBF),
            Colors.White,
            Color.FromRgb(0xC0, 0x00, 0x00),
            Color.FromRgb(0xFF, 0x00, 0x00),
            Color.FromRgb(0xFF, 0xC0, 0x00),
            Color.FromRgb(0xFF, 0xFF, 0x00),
            Color.FromRgb(0x92, 0xD0, 0x50),
            Color.FromRgb(0x00, 0xB0, 0x50),
            Color.FromRgb(0x00, 0xB0, 0xF0),
            Color.FromRgb(0x00, 0x70, 0xC0),
            Color.FromRgb(0x00, 0x20, 0x60),
            Color.FromRgb(0x70, 0x30, 0xA0)
        };

        /// <summary>
        /// The selectable colours, in display order
        /// </summary>
        public static List<Color> SelectableColors
        {
            get { return _selectableColors; }
        }
    }
}
