namespace Pridania.Miriro.Common.Model.Colors
{
    /// <summary>
    /// Content of the colors configuration file of a user or company library.
    /// </summary>
    public class ColorConfig
    {
        public ColorConfig()
        {
            Colors = new ColorDto[0];
            ShowThemeColors = true;
            ShowShadeColors = true;
        }

        public ColorDto[] Colors { get; set; }

        public bool ShowThemeColors { get; set; }

        public bool ShowShadeColors { get; set; }
    }
}
