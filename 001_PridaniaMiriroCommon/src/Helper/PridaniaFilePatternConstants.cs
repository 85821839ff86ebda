namespace Pridania.Miriro.Common.Helper
{
    /// <summary>
    ///     Suchmuster der Dateien im Indexordner einer Bibliothek.
    /// </summary>
    public static class PridaniaFilePatternConstants
    {
        /// <summary>
        ///     Die PowerPoint-Dateien.
        /// </summary>
        public static readonly string PptFilePattern = "*.pptx";

        /// <summary>
        ///     Die Indexdateien der PowerPoint-Dateien.
        /// </summary>
        public static readonly string PptIndexFilePattern = "*.idx";

        /// <summary>
        ///     Die Indexdateien der zwischengespeicherten, eingefügten PowerPoint-Dateien.
        /// </summary>
        public static readonly string PptIndexDropCacheFilePattern = "*.cache";
    }
}
