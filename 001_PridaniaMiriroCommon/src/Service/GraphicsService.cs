/*
 * Caches the screen's horizontal and vertical DPI behind a lock, so Dpi always returns a pair read
 * together. The constructor reads the values once. Refresh rereads them and sets the initialized
 * flag, which Invalidate clears.
 */
using Pridania.Miriro.Common.Logging;
using System;
using System.Drawing;

namespace Pridania.Miriro.Common.Service
{
#pragma warning disable 659
#pragma warning disable 661

    public class GraphicsService
    {
        private float dpiX;
        private float dpiY;
        private bool isInitialized;
        private readonly object @lock = new object();

        public GraphicsService()
        {
            Refresh();
        }

        public PointF Dpi
        {
            get
            {
                lock (@lock)
                {
                    return new PointF(dpiX, dpiY);
                }
            }
        }

        public void Invalidate()
        {
            lock (@lock)
            {
                isInitialized = false;
            }
        }

        public void Refresh()
        {
            lock (@lock)
            {
                // A Graphics for the zero window handle reports the desktop's DPI; it is disposed
                // as soon as both values are copied.
                using (var graphics = Graphics.FromHwnd(IntPtr.Zero))
                {
                    dpiX = graphics.DpiX;
                    dpiY = graphics.DpiY;
                }

                isInitialized = true;
            }
        }

        /// <summary>
        /// Takes no lock itself; the lock is taken inside Refresh.
        /// </summary>
        private void RefreshOnDemand()
        {
            if (!isInitialized)
            {
                Refresh();
            }
        }
    }

#pragma warning restore 659
#pragma warning restore 661
}
