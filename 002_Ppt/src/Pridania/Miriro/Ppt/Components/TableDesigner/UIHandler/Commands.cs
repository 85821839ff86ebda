/*
 * Constant user messages and titles for the table designer's ribbon commands. As const strings,
 * their values are compiled into every caller.
 */
namespace Pridania.Miriro.Ppt.Components.TableDesigner.UIHandler
{
    /// <summary>
    /// Texts of the table designer's ribbon commands
    /// </summary>
    public static class Commands
    {
        public const string InvalidSelectionForTableAdd = "Select a slide in the normal view to add a table.";

        /// <summary>
        /// A short label rather than a sentence, unlike the messages around it.
        /// </summary>
        public const string AddTableAbortUndo = "Add Table";

        public const string ChangeStylesTitle = "Table Designs";

        public const string ChangeStylesError = "The table designs can't be changed while a table design is being edited. Finish the design in its pane first.";

        public const string ChangeStylesInfo = "A table is selected: change its design in the Selected Table pane.";
    }
}
