// Stand-in for the PowerPoint object model (Microsoft.Office.Interop.PowerPoint): holds in memory what the add-in sets and reads back.
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace Microsoft.Office.Interop.PowerPoint
{
    // No renderer exists here: exports write an empty (transparent) PNG of the exported size.
    internal static class ImageExport
    {
        public static int ToPixels(float points)
        {
            return Math.Max(1, (int)Math.Round(points * 96f / 72f));
        }

        public static void Write(string path, int width, int height)
        {
            using (var bitmap = new Bitmap(Math.Max(1, width), Math.Max(1, height)))
            {
                bitmap.Save(path, ImageFormat.Png);
            }
        }
    }
}
