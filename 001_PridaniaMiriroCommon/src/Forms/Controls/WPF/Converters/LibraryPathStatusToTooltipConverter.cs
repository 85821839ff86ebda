/*
 * Builds the tooltip text for a library path from its index state, using localized strings from
 * the project resources. A corrupt index gets a different message when the path is read-only. The
 * state cases mirror LibraryPathStatusToImageConverter, so each image has a matching text.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Pridania.Miriro.Common.Forms.Controls.WPF.Converters
{
    using Patterns;
    using Extensions;
    using Configuration;
    using global::Pridania.Miriro.Common.Properties;

    [ValueConversion(typeof(bool), typeof(string))]
    public class LibraryPathStatusToTooltipConverter : Singleton<LibraryPathStatusToTooltipConverter>, IValueConverter
    {
        #region Interface Methods

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unlike the image converter, this one is bound to the whole path object because it
            // needs both State and IsReadonly.
            var libPath = (LibraryInstancePath)value;
            // None and NotFound share the no-index text; any other unnamed value falls to the
            // throw below.
            switch (libPath.State.Value)
            {
                case LibraryInstancePath.IndexState.Corrupted:
                    return libPath.IsReadonly.Value ? Resources.Library_State_ReadOnlyCorruptIndex : Resources.Library_State_CorruptIndex;
                case LibraryInstancePath.IndexState.Indexing:
                    return Resources.Library_State_BuildingIndex;
                case LibraryInstancePath.IndexState.None:
                case LibraryInstancePath.IndexState.NotFound:
                    return Resources.Library_State_NoIndex;
                case LibraryInstancePath.IndexState.Good:
                    return Resources.Library_State_OK;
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
