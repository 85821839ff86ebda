namespace Pridania.Miriro.Common.Model
{
    /// <summary>
    /// Names the table designer passes when it reads or writes the style of a table layout element.
    /// </summary>
    public static class PridaniaPptTableLayoutElementStyle
    {
        public const string PropertiesString = "Properties";
    }
}
