/*
 * Holds the English user-interface texts of the table designer, reached through the shared Current
 * instance. Some texts contain composite-format placeholders, so callers must fill them with
 * string.Format and the matching number of arguments.
 */
namespace Pridania.Miriro.Ppt.Components.TableDesigner
{
    /// <summary>
    /// Texts of the table designer's panes
    /// </summary>
    public class StringsDesigner
    {
        /// <summary>
        /// Created once, when the type is first used. All properties return constant strings, so
        /// the instance holds no state.
        /// </summary>
        public static StringsDesigner Current { get; } = new StringsDesigner();

        public string NoDesign => "No design";

        public string SelectedTableColumnsNotFound => "The table has no columns yet. Load a data source first.";

        public string GuideAddTableTitle => "Your new table";

        public string GuideAddTableText => "The table is on the slide. Load its data and pick its columns in the Selected Table pane.";

        public string Guide01SelectTableTitle => "Select the table";

        public string Guide01SelectTableText => "Click the table on the slide to change it in the Selected Table pane.";

        public string Guide02ModifyTableTitle => "Modify the table";

        public string Guide02ModifyTableText => "Choose the table's design, margins, summary and final line in the pane.";

        public string Guide03ModifyColumnsTitle => "Modify the columns";

        public string Guide03ModifyColumnsText => "Select a column to change its type, width, format and conditional formats.";

        public string Guide02ModifyTableExploreColumnsTitle => "Table columns";

        public string Guide02ModifyTableSaveTableLayoutLink => "https://vendor.example/en/support/table-designs/";

        public string GuideCreateTableSnapshotTitle => "Select a table on the slide first.";

        /// <summary>
        /// {0} takes the number of saved columns.
        /// </summary>
        public string SelectedTableSaveTableLayoutDone => "The table design with {0} column(s) was saved.";

        public string SaveTableLayoutFormTitle => "Save table design";

        /// <summary>
        /// Two placeholders, {0} and {1}. A call must pass at least two arguments, or string.Format
        /// throws FormatException.
        /// </summary>
        public string Notify51DiscardColumnsText => "The table has {0} column(s).{1}Load a new data source and discard them?";

        public string Notify51DiscardColumnsTitle => "Discard columns";

        public string Label15ContentReload => "Reloading the table content ...";

        public string Label15ContentReloadNoCall => "The table has no data source to reload from.";

        public string Notify38AdjustTableSourceTitle => "Table data source";

        public string Label20AdjustingTable => "Adjusting the table ...";

        public string Notify26NoWorksheetText => "The table could not be updated: its worksheet was not found.";

        public string Notify50SelectTableDesignText => "Select a table design";

        /// <summary>
        /// Starts with a space because it is appended after other text.
        /// </summary>
        public string Label15ContentFormattingUsed => " formatting is used";

        /// <summary>
        /// {0} takes the number of conditional format rules.
        /// </summary>
        public string Label15ContentConditionalFormating => "{0} conditional format rule(s)";

        public string Label15ContentNoConditionalFormating => "No conditional formatting for the selected columns";

        /// <summary>
        /// Name of the RAG column's configuration property that shows the status letter
        /// </summary>
        public string PrivateLabel08ShowCharacter => "ShowCharacter";
    }
}
