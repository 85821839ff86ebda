/*
 * Draws the 16 by 16 swatch bitmap for a colour command from an int ARGB value.
 */
using System.Drawing;
using System.Drawing.Imaging;

namespace Pridania.Miriro.Common.Model.Colors
{
    public static class IconCreator
    {
        private static readonly Color ForegroundColor = ColorTranslator.FromHtml("#FFCCCCCC");
        private static readonly Color BackgroundColor = ColorTranslator.FromHtml("#FF808080");
        private static readonly int IconSizeWidth = 16;
        private static readonly int IconSizeHeight = 16;

        public static Bitmap CreateColorIcon(int color)
        {
            Bitmap icon = new Bitmap(IconSizeWidth, IconSizeHeight, PixelFormat.Format32bppArgb);

            Color argb = Color.FromArgb(color);

            using (Graphics graphics = Graphics.FromImage(icon))
            {
                // Zero alpha gives a plain BackgroundColor tile; otherwise a one-pixel
                // ForegroundColor border surrounds the colour, since taking one pixel from each
                // side of 16 leaves the 14 by 14 fill starting at (1, 1).
                if (argb.A == 0)
                {
                    graphics.Clear(BackgroundColor);
                }
                else
                {
                    graphics.Clear(ForegroundColor);
                    graphics.FillRectangle(new SolidBrush(argb), 1, 1, 14, 14);
                }
            }
            return icon;
        }
    }
}
