namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model.ColumnsInternal
{
    /// <summary>
    /// Texts about the documents a table's data comes from
    /// </summary>
    internal static class SourceDocuments
    {
        /// <summary>
        /// Names the window that gets the focus back after a source document was edited
        /// </summary>
        public const string ApplicationWindowCaption = "PowerPoint";
    }
}
