namespace Pridania.Miriro.Common.Converters_Deprecated
{
    /// <summary>
    ///     Namen von Formen, die das Add-in auf Folien anlegt.
    /// </summary>
    public static class ShapeNames
    {
        /// <summary>
        ///     Die Hintergrundform eines Textes.
        /// </summary>
        public static readonly string TextBackground = "TextBackground";
    }
}
