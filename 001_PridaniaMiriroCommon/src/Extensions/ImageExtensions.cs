using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Media.Imaging;
using Pridania.Miriro.Common.Utils;

namespace Pridania.Miriro.Common.Extensions
{
    public static class ImageExtensions
    {
        /// <summary>
        /// A copy of the image drawn at the given size
        /// </summary>
        public static System.Drawing.Image ResizeImage(this System.Drawing.Image image, int width, int height)
        {
            // Returns a new Bitmap that the caller must dispose. The source image is left
            // untouched.
            return new System.Drawing.Bitmap(image, width, height);
        }

        public static System.Windows.Media.ImageSource ToImageSource(this System.Drawing.Image image)
        {
            BitmapImage result = new BitmapImage();

            using (var stream = new MemoryStream())
            {
                image.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                // Rewinds after Save, otherwise the decoder would start reading at the end of the
                // stream.
                stream.Position = 0;
                result.BeginInit();
                // OnLoad decodes the whole stream during EndInit, so disposing the stream at the
                // end of the using block is allowed.
                result.CacheOption = BitmapCacheOption.OnLoad;
                result.StreamSource = stream;
                result.EndInit();
            }
            return result;
        }

        /// <summary>
        /// Wandelt System.Drawing.Image into a BitmapImage, to get rid of GDI Exception when giving this object to WPF Objects
        /// </summary>
        /// <returns></returns>
        public static BitmapImage ToBitmapImage(this System.Drawing.Image image)
        {
            BitmapImage returnValue = null;
            using (var bmp = new System.Drawing.Bitmap(image))
            {

                using (var memory = new MemoryStream())
                {
                    bmp.Save(memory, System.Drawing.Imaging.ImageFormat.Png);
                    returnValue = new BitmapImage();
                    returnValue.BeginInit();
                    // With Default caching, decoding may happen after EndInit. The source
                    // therefore gets its own MemoryStream, which the using block does not dispose.
                    returnValue.CacheOption = BitmapCacheOption.Default;
                    returnValue.StreamSource = new MemoryStream(memory.ToArray());
                    returnValue.EndInit();
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Lädt ein Bild über seine Adresse (Pack-URI wie "pack://application:,,,/..." oder Dateipfad) in ein BitmapImage
        /// </summary>
        public static BitmapImage ToBitmapImageFromUri(this string uri)
        {
            var result = new BitmapImage();
            result.BeginInit();
            // OnLoad reads the file at EndInit, so the file is not kept open afterwards.
            result.CacheOption = BitmapCacheOption.OnLoad;
            // A string that is neither a valid URI nor a path throws UriFormatException here.
            result.UriSource = new Uri(uri, UriKind.RelativeOrAbsolute);
            result.EndInit();
            return result;
        }

        /// <summary>
        /// Wandelt einen Bild-String (Pack-URI oder Dateipfad) in ein BitmapImage; null, wenn kein Bild angegeben ist
        /// </summary>
        public static BitmapImage ToBitmapImage(this string image)
        {
            // Null and empty both give null instead of an exception from new Uri.
            return string.IsNullOrEmpty(image) ? null : image.ToBitmapImageFromUri();
        }

        /// <summary>
        /// Wandelt einen Base64String in ein System.Drawing.Image; null, wenn der String leer ist
        /// </summary>
        public static System.Drawing.Image ToImage(this string base64)
        {
            // Only null or empty text gives null. Invalid Base64 throws FormatException from
            // Convert.FromBase64String.
            if (string.IsNullOrEmpty(base64))
            {
                return null;
            }
            // Der Stream bleibt offen, solange das Bild lebt (Vorgabe von GDI+)
            return System.Drawing.Image.FromStream(new MemoryStream(Convert.FromBase64String(base64)));
        }

        /// <summary>
        /// Lädt das Bild aus einer Datei über eine Kopie im Speicher, damit die Datei nicht gesperrt bleibt
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static System.Drawing.Image TryFromFileCopy(this string fileName)
        {
            var fileNameCopy = fileName;
            System.Drawing.Image returnValue = null;
            Execute.Call(() =>
            {
                // A missing file gives null. Any failure also leaves null, because returnValue is
                // only set after FromStream succeeds.
                if (File.Exists(fileNameCopy))
                {
                    using (FileStream stream = new FileStream(fileNameCopy, FileMode.Open))
                    {
                        // The memory copy is not disposed, because the image needs its stream for
                        // as long as it lives. The file stream is closed once the copy is made.
                        MemoryStream memoryStreamCopy = new MemoryStream();
                        stream.CopyTo(memoryStreamCopy);
                        memoryStreamCopy.Position = 0;
                        returnValue = System.Drawing.Image.FromStream(memoryStreamCopy);
                    }
                }
            }, Execute.CatchMode.CatchDoNothing);
            return returnValue;
        }

        /// <summary>
        /// Versucht ein Bild zu speichern, rückgabe ob gespeichert wurde
        /// </summary>
        public static bool TrySave(this System.Drawing.Image value, string fileName)
        {
            var imageCopy = value;
            var fileNameCopy = fileName;
            bool returnValue = false;
            Execute.Call(() =>
            {
                imageCopy.Save(fileNameCopy);
                // Set only after Save returns, so any exception leaves false.
                returnValue = true;
            }, Execute.CatchMode.CatchAndLogError);
            return returnValue;
        }


        /// <summary>
        /// Wandelt ein System.Drawing.Image in ein ByteArray
        /// </summary>
        /// <param name="imageIn"></param>
        /// <returns></returns>
        public static byte[] ImageToByteArray(this System.Drawing.Image image)
        {
            byte[] returnValue = null;

            if (image != null)
            {
                using (var memoryStream = new MemoryStream())
                {
                    // Always encoded as PNG, whatever the source format was.
                    image.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Png);
                    returnValue = memoryStream.ToArray();
                }
            }
            else
            {
                // null gives an empty array rather than null, so callers like ToBase64String need
                // no null check.
                returnValue = new byte[0];
            }
            return returnValue;
        }

        /// <summary>
        /// Wandelt ein ByteArray in ein System.Drawing.Image
        /// </summary>
        /// <param name="byteArrayin"></param>
        /// <returns></returns>
        public static System.Drawing.Image ByteArrayToImage(this byte[] bytes)
        {
            System.Drawing.Image returnValue = null;
            // Null or empty input gives null. Bytes that are not a readable image make FromStream
            // throw ArgumentException.
            if (bytes != null && bytes.Length > 0)
            {
                // Der Stream bleibt offen, solange das Bild lebt (Vorgabe von GDI+)
                var memoryStream = new MemoryStream(bytes);
                returnValue = System.Drawing.Image.FromStream(memoryStream);
            }
            return returnValue;
        }

        /// <summary>
        /// Wandelt ein Image in einen Base64String
        /// </summary>
        /// <param name="image"></param>
        /// <returns></returns>
        public static string ToBase64String(this System.Drawing.Image image)
        {
            return Convert.ToBase64String(image.ImageToByteArray());
        }

        /// <summary>
        /// Stretch and Fill a Image around empty Space
        /// </summary>
        /// <param name="imgPhoto"></param>
        /// <param name="Width"></param>
        /// <param name="Height"></param>
        /// <returns></returns>
        public static System.Drawing.Image ResizeAndPadImage(this System.Drawing.Image imgPhoto, int width, int height)
        {
            int sourceWidth = imgPhoto.Width;
            int sourceHeight = imgPhoto.Height;

            int destWidth;
            int destHeight;

            // Aspect ratios are rounded to two decimals. Example: 1920x1080 gives 1.78, and a
            // 400x300 target gives 1.33.
            double sourceProportion = Math.Round((double)sourceWidth / sourceHeight, 2);

            double targetProportion = Math.Round((double)width / height, 2);
            // Images that already fit are not enlarged. They are only centered on the canvas.
            if (sourceHeight <= height && sourceWidth <= width)
            {
                destHeight = sourceHeight;
                destWidth = sourceWidth;
            }
            else if (sourceProportion > targetProportion)
            {
                destWidth = width;
                // Fits to full width. 400 / 1.78 = 224.7, truncated to a height of 224.
                destHeight = (int)(width / sourceProportion);
            }
            else
            {
                destHeight = height;
                destWidth = (int)(height * sourceProportion);
            }

            // Integer division centers the image. 300 - 224 = 76 gives startY 38. An odd remainder
            // pixel goes to the bottom or right.
            int startY = (height - destHeight) / 2;
            int startX = (width - destWidth) / 2;

            var bitmapReturn = new System.Drawing.Bitmap(width, height);
            using (var graphic = System.Drawing.Graphics.FromImage(bitmapReturn))
            {
                // The padding around the drawn image stays white.
                graphic.Clear(System.Drawing.Color.White);
                graphic.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                graphic.DrawImage(imgPhoto, new System.Drawing.Rectangle(startX, startY, destWidth, destHeight),
                    new System.Drawing.Rectangle(0, 0, sourceWidth, sourceHeight), System.Drawing.GraphicsUnit.Pixel);
            }
            return bitmapReturn;
        }
    }
}
