namespace Pridania.Miriro.Ppt.Migrations.Legacy.Library
{
    /// <summary>
    /// What a library file of the former format holds: the item's name, its thumbnail (base64) and, for slide decks, the number of slides.
    /// </summary>
    public class LegacyLibraryItem
    {
        public string Name { get; set; }

        public string Thumbnail { get; set; }

        public int SlideCount { get; set; }
    }
}
