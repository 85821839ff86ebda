namespace Pridania.Miriro.Ppt.Properties
{
    /// <summary>
    /// Texts of the number format form
    /// </summary>
    internal static class Localized
    {
        public const string Example = "Example: ";

        public const string Default = "Default";
    }
}
