using System.Collections.Generic;
using System.Linq;

namespace Pridania.Miriro.Common.Model.Colors
{
    /// <summary>
    /// The colours offered for one design: its scheme colours, their shades and the additional colour groups of the settings.
    /// </summary>
    public class ColorPalette
    {
        public ColorPalette(IEnumerable<Color> schemeColors, IEnumerable<Color> shadedColors, IEnumerable<IEnumerable<Color>> additionalColors, bool isReadOnly, bool justColors)
        {
            SchemeColors = schemeColors.ToArray();
            ShadedColors = shadedColors.ToArray();
            AdditionalColors = additionalColors.Select(a => a.ToArray()).ToArray();
        }

        public IEnumerable<Color> SchemeColors { get; }

        public IEnumerable<Color> ShadedColors { get; }

        public IEnumerable<IEnumerable<Color>> AdditionalColors { get; }
    }
}
