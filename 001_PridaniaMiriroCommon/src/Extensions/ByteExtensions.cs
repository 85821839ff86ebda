namespace Pridania.Miriro.Common.Extensions
{
    public static class ByteExtensions
    {
        /// <summary>
        /// Der Alpha-Wert einer Farbe (0..255) als Office-Transparenz (1 durchsichtig .. 0 deckend)
        /// </summary>
        public static float ToFloatTransparency(this byte alpha)
        {
            return 1f - alpha / 255f;
        }
    }
}
