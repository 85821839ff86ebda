/*
 * Picks an icon for a library tree node in a binding. Folders that aren't providers all get the
 * shared icon. A provider gets a team or company icon from its parent library's instance type, and
 * otherwise it is matched on LibraryItemType like any non-folder node. Item types without a case
 * reach the final throw, and converting back is not supported.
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
    using Model.Library;

    [ValueConversion(typeof(string), typeof(BitmapImage))]
    public class LibraryItemToThumbnailConverter : Singleton<LibraryItemToThumbnailConverter>, IValueConverter
    {
        #region Interface Methods

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // True for any value that isn't a LibraryFolder and for any LibraryProvider; every
            // other LibraryFolder takes the else branch.
            if (!(value is LibraryFolder) || value is LibraryProvider)
            {
                // Direct cast, so a bound value that isn't a LibraryNode throws here.
                var node = (LibraryNode)value;

                var provider = value as LibraryProvider;
                if (provider != null)
                {
                    // Through the null-conditional, a provider without a parent library matches
                    // neither check and goes on to the item-type switch.
                    if (provider.ParentLibrary?.LibraryPath.LibraryInstanceType == LibraryInstanceType.Team)
                    {
                        return "avares://Pridania.Miriro.Common/Forms/Controls/WPF/Resources/team_icon.png".ToBitmapImageFromUri();
                    }
                    else if (provider.ParentLibrary?.LibraryPath.LibraryInstanceType == LibraryInstanceType.Company)
                    {
                        return "avares://Pridania.Miriro.Common/Forms/Controls/WPF/Resources/company_icon.png".ToBitmapImageFromUri();
                    }
                }
                // Table designs and table layouts share one icon; an item type with no case leaves
                // the switch and hits the throw below.
                switch (node.LibraryItemType)
                {
                    case LibraryItemType.PridaniaPptSmartSticker:
                        return "avares://Pridania.Miriro.Common/Forms/Controls/WPF/Resources/bkts1_icon.png".ToBitmapImageFromUri();
                    case LibraryItemType.QuickStyle:
                        return "avares://Pridania.Miriro.Common/Forms/Controls/WPF/Resources/qs_icon.png".ToBitmapImageFromUri();
                    case LibraryItemType.SlideDeck:
                        return "avares://Pridania.Miriro.Common/Forms/Controls/WPF/Resources/deck_icon.png".ToBitmapImageFromUri();
                    case LibraryItemType.TableDesign:
                    case LibraryItemType.TableLayout:
                        return "avares://Pridania.Miriro.Common/Forms/Controls/WPF/Resources/table_design_icon.png".ToBitmapImageFromUri();
                }
            }
            else
            {
                return "avares://Pridania.Miriro.Common/Forms/Controls/WPF/Resources/shared_icon.png".ToBitmapImageFromUri();
            }
            throw new NotImplementedException("not implemented yet");
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
