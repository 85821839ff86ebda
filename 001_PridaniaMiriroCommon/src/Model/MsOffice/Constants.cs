namespace Pridania.Miriro.Common.Model.MsOffice
{
    /// <summary>
    /// Names of the tags the add-in puts on Office objects.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Marks the logos placed on the slide master and the presentation that has them.
        /// </summary>
        public const string LogoPlacementTag = "PRIDANIA_LOGO_PLACEMENT";

        public const string LogoPlacementTagValue = "TRUE";
    }
}
