/*
 * Maps a library path's index state to the status image shown beside it. A corrupt index shows red
 * and indexing shows yellow. A good index shows green, and both "no index" and "path not found"
 * show the plain image. Only one-way conversion is supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace Pridania.Miriro.Common.Forms.Controls.WPF.Converters
{
    using Patterns;
    using Extensions;
    using Configuration;

    [ValueConversion(typeof(bool), typeof(BitmapImage))]
    public class LibraryPathStatusToImageConverter : Singleton<LibraryPathStatusToImageConverter>, IValueConverter
    {
        #region Interface Methods

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The bound value is unboxed straight to IndexState, so null throws here.
            switch ((LibraryInstancePath.IndexState)value)
            {
                case LibraryInstancePath.IndexState.Corrupted:
                    return "avares://Pridania.Miriro.Common/Forms/Controls/WPF/Resources/container_read_only_red_filter.png".ToBitmapImageFromUri();
                case LibraryInstancePath.IndexState.Indexing:
                    return "avares://Pridania.Miriro.Common/Forms/Controls/WPF/Resources/container_read_only_yellow_filter.png".ToBitmapImageFromUri();
                // None and NotFound share the plain image, so the icon alone doesn't tell them
                // apart; the tooltip converter groups them the same way.
                case LibraryInstancePath.IndexState.None:
                case LibraryInstancePath.IndexState.NotFound:
                    return "avares://Pridania.Miriro.Common/Forms/Controls/WPF/Resources/container_read_only_filter.png".ToBitmapImageFromUri();
                case LibraryInstancePath.IndexState.Good:
                    return "avares://Pridania.Miriro.Common/Forms/Controls/WPF/Resources/container_read_only_green_filter.png".ToBitmapImageFromUri();
                // Reached by an IndexState value outside the named members, for example one cast
                // from an integer.
                default:
                    throw new InvalidOperationException("state unknown");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
