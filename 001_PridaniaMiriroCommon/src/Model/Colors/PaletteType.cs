namespace Pridania.Miriro.Common.Model.Colors
{
    /// <summary>
    /// Kind of a colour palette, in the order the palettes are shown.
    /// </summary>
    public enum PaletteType
    {
        Default,
        Theme,
        Shades,
        Custom
    }
}
