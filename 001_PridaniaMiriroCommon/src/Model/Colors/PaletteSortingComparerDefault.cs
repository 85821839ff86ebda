/*
 * Orders palettes ascending by the underlying value of their PaletteType.
 */
using System.Collections.Generic;
using Pridania.Miriro.Common.Patterns;

namespace Pridania.Miriro.Common.Model.Colors
{
    public class PaletteSortingComparerDefault : Singleton<PaletteSortingComparerDefault>, IComparer<Palette>
    {
        public PaletteSortingComparerDefault()
        {
        }

        public int Compare(Palette x, Palette y)
        {
            return x.PaletteType.CompareTo(y.PaletteType);
        }
    }
}
