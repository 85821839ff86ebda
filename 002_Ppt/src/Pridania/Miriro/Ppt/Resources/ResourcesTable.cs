/*
 * Constant texts and identifiers for the table design pane: a dialog prompt, labels, analytics
 * command names and update messages.
 */
namespace Pridania.Miriro.Ppt.Resources
{
    /// <summary>
    /// Texts of the table design pane
    /// </summary>
    public static class ResourcesTable
    {
        public const string DLG_APPLY_CHANGES_PANE_CLOSED = "The table design has unsaved changes. Apply them before the pane closes?";

        public const string SetupView_localTable = "Local table design";

        /// <summary>
        /// These are the category for the PaneCmd_ values below, which are plain identifiers rather
        /// than sentences shown to the user.
        /// </summary>
        public const string AnalyticsCategory_PaneCmd = "PaneCmd";

        public const string PaneCmd_SaveToLib = "SaveToLibrary";

        public const string PaneCmd_UpdateLib = "UpdateLibrary";

        public const string PaneCmd_DeslectTable = "DeselectTable";

        public const string Table_SaveHelpLink = "https://vendor.example/en/support/table-designs/";

        /// <summary>
        /// Ends with a colon and a space, so the text after it can be appended directly.
        /// </summary>
        public const string TableDesignSuccessfullyUpdated = "The table design was updated: ";

        public const string TableDesignUpdate = "Update table design";
    }
}
