namespace Pridania.Miriro.Common.Extensions
{
    public static class DrawingColorExtensions
    {
        /// <summary>
        /// Wandelt eine System.Drawing.Color in eine WPF-Farbe
        /// </summary>
        public static System.Windows.Media.Color ToMediaColor(this System.Drawing.Color color)
        {
            return System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        /// <summary>
        /// Die Farbe als OLE-Farbwert (wie Office ihn in RGB erwartet)
        /// </summary>
        public static int ToOle(this System.Drawing.Color color)
        {
            return System.Drawing.ColorTranslator.ToOle(color);
        }
    }
}
