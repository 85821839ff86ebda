using System.Globalization;
using System.Resources;

namespace Pridania.Miriro.Common.UI
{
    /// <summary>
    /// Strongly typed access to the strings of Labels.resx.
    /// </summary>
    public static class Labels
    {
        private static ResourceManager resourceManager;

        public static ResourceManager ResourceManager
            => resourceManager ?? (resourceManager = new ResourceManager("Pridania.Miriro.Common.UI.Labels", typeof(Labels).Assembly));

        public static CultureInfo Culture { get; set; }

        /// <summary>
        /// Looks up a localized string similar to Insert sticker.
        /// </summary>
        public static string Library_Library_Insert_Sticker => ResourceManager.GetString("Library_Library_Insert_Sticker", Culture);

        /// <summary>
        /// Looks up a localized string similar to Slide Decks.
        /// </summary>
        public static string Library_Slide_Decks => ResourceManager.GetString("Library_Slide_Decks", Culture);

        /// <summary>
        /// Looks up a localized string similar to https://vendor.example/en/support/slide-decks/.
        /// </summary>
        public static string Library_Slide_Decks_DocLink => ResourceManager.GetString("Library_Slide_Decks_DocLink", Culture);

        /// <summary>
        /// Looks up a localized string similar to Smart Stickers.
        /// </summary>
        public static string Library_Smart_Stickers => ResourceManager.GetString("Library_Smart_Stickers", Culture);

        /// <summary>
        /// Looks up a localized string similar to https://vendor.example/en/support/smart-stickers/.
        /// </summary>
        public static string Library_Smart_Stickers_DocLink => ResourceManager.GetString("Library_Smart_Stickers_DocLink", Culture);

        /// <summary>
        /// Looks up a localized string similar to Quick Styles.
        /// </summary>
        public static string Library_Quick_Styles => ResourceManager.GetString("Library_Quick_Styles", Culture);

        /// <summary>
        /// Looks up a localized string similar to https://vendor.example/en/support/quick-styles/.
        /// </summary>
        public static string Library_Quick_Styles_DocLink => ResourceManager.GetString("Library_Quick_Styles_DocLink", Culture);

        /// <summary>
        /// Looks up a localized string similar to This library kind is not supported yet..
        /// </summary>
        public static string Library_todo => ResourceManager.GetString("Library_todo", Culture);

        /// <summary>
        /// Looks up a localized string similar to Apply the quick style to the selected shapes.
        /// </summary>
        public static string Tooltip_Library_Apply_Quick_Style => ResourceManager.GetString("Tooltip_Library_Apply_Quick_Style", Culture);

        /// <summary>
        /// Looks up a localized string similar to Duplicate.
        /// </summary>
        public static string Tooltip_Library_Clone => ResourceManager.GetString("Tooltip_Library_Clone", Culture);

        /// <summary>
        /// Looks up a localized string similar to Delete.
        /// </summary>
        public static string Tooltip_Library_Delete => ResourceManager.GetString("Tooltip_Library_Delete", Culture);

        /// <summary>
        /// Looks up a localized string similar to Rename.
        /// </summary>
        public static string Tooltip_Library_Rename => ResourceManager.GetString("Tooltip_Library_Rename", Culture);

        /// <summary>
        /// Looks up a localized string similar to Delete.
        /// </summary>
        public static string cm_delete => ResourceManager.GetString("cm_delete", Culture);

        /// <summary>
        /// Looks up a localized string similar to Rename.
        /// </summary>
        public static string cm_rename => ResourceManager.GetString("cm_rename", Culture);

        /// <summary>
        /// Looks up a localized string similar to Cancel.
        /// </summary>
        public static string dialog_cancel => ResourceManager.GetString("dialog_cancel", Culture);

        /// <summary>
        /// Looks up a localized string similar to Save.
        /// </summary>
        public static string dialog_save => ResourceManager.GetString("dialog_save", Culture);

        /// <summary>
        /// Looks up a localized string similar to Select a folder and enter a name to save the item in the library..
        /// </summary>
        public static string dialog_save_1st_long => ResourceManager.GetString("dialog_save_1st_long", Culture);

        /// <summary>
        /// Looks up a localized string similar to Enter a name for the item..
        /// </summary>
        public static string dialog_save_2nd => ResourceManager.GetString("dialog_save_2nd", Culture);

        /// <summary>
        /// Looks up a localized string similar to A folder with this name already exists..
        /// </summary>
        public static string dialog_save_3st => ResourceManager.GetString("dialog_save_3st", Culture);

        /// <summary>
        /// Looks up a localized string similar to An item with this name exists and will be replaced..
        /// </summary>
        public static string dialog_save_4th => ResourceManager.GetString("dialog_save_4th", Culture);

        /// <summary>
        /// Looks up a localized string similar to Use.
        /// </summary>
        public static string dialog_use => ResourceManager.GetString("dialog_use", Culture);
    }
}
