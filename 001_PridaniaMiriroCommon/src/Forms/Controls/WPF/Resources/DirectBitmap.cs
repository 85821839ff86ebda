/*
 * Copies a WPF bitmap's pixels into a pinned Int32 array that is also the pixel memory of a GDI+
 * Bitmap, so the same pixels can be read from Bits or drawn through Bitmap. Dispose disposes the
 * Bitmap before unpinning the memory it points at.
 */
using System.Drawing;
using System.Windows.Media.Imaging;
using System.Runtime.InteropServices;
using System;
using System.Drawing.Imaging;
using System.Windows;


namespace Pridania.Miriro.Common.Forms.Controls.WPF.Resources
{
    public class DirectBitmap : IDisposable
    {
        public DirectBitmap(BitmapSource bitmapSource)
        {
            this.Width = bitmapSource.PixelWidth;
            this.Height = bitmapSource.PixelHeight;
            this.Bits = new Int32[this.Width * this.Height];
            this.BitsHandle = GCHandle.Alloc(this.Bits, GCHandleType.Pinned);
            // Stride is Width * 4 because each pixel is one Int32.
            this.Bitmap = new Bitmap(this.Width, this.Height, this.Width * 4, PixelFormat.Format32bppPArgb, this.BitsHandle.AddrOfPinnedObject());
            // Any other bit depth is converted to Pbgra32; a 32-bit source is copied in its own
            // channel layout.
            BitmapSource source = bitmapSource.Format.BitsPerPixel == 32 ? bitmapSource : new FormatConvertedBitmap(bitmapSource, System.Windows.Media.PixelFormats.Pbgra32, null, 0);
            int stride = source.PixelWidth * ((source.Format.BitsPerPixel + 7) / 8);
            source.CopyPixels(Bits, stride, 0);
        }

        public Bitmap Bitmap { get; private set; }
        public Int32[] Bits { get; private set; }
        public bool Disposed { get; private set; }
        public int Height { get; private set; }
        public int Width { get; private set; }

        protected GCHandle BitsHandle { get; private set; }

        public Color GetPixel(int x, int y)
        {
            // Row-major index: with Width 10, pixel (3, 2) is element 23.
            int index = x + (y * Width);
            return System.Drawing.Color.FromArgb(Bits[index]);
        }

        public void Dispose()
        {
            if (Disposed) return;
            Disposed = true;
            Bitmap.Dispose();
            BitsHandle.Free();
        }
    }
}
