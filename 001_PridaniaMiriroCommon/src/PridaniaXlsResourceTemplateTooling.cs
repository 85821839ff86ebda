/*
 * Holds string constants for the template tooling. The tag names form the Origin element that
 * describes where table data came from in Excel. The other constants are user-facing texts for
 * commands, messages and a form title.
 */
namespace Pridania.Miriro.Common
{
    /// <summary>
    /// Texts of the Excel add-in's template tooling, and the tags of the origin it hands PowerPoint with the data
    /// </summary>
    public static class PridaniaXlsResourceTemplateTooling
    {
        /// <summary>
        /// Being const, these values are copied into each assembly that uses them at build time. A
        /// change only takes effect in assemblies rebuilt against this one.
        /// </summary>
        public const string XmlFileSchemaTagName = "Origin";
        public const string XmlFileSchemaTagNameLocalTablename = "LocalTableName";
        public const string XmlFileSchemaTagNameTablename = "TableName";
        public const string XmlFileSchemaTagNameSheetName = "SheetName";
        public const string XmlFileSchemaTagNameDataType = "DataType";
        public const string XmlFileSchemaTagNameIndicesType = "IndicesType";
        public const string XmlFileSchemaTagNameHeadline = "Headline";
        public const string XmlFileSchemaTagNameWorksheetStartIndex = "WorksheetStartIndex";
        public const string XmlFileSchemaTagNameWorksheetEndIndex = "WorksheetEndIndex";
        public const string XmlFileSchemaTagNameListObjectName = "ListObjectName";
        public const string XmlFileSchemaTagNameListObjectDisplayName = "ListObjectDisplayName";

        /// <summary>
        /// Command captions shown to the user, unlike the tag names above.
        /// </summary>
        public const string CommandRenderByFilterName = "Render filtered rows";
        public const string CommandRenderBySelectionName = "Render selected rows";
        public const string NeccessaryDesignNotSelectedInfo = "The selected table layout does not have the columns of this sheet.";
        /// <summary>
        /// Long form of the message above, adding what the user can do next.
        /// </summary>
        public const string NeccessaryDesignNotSelectedInfo2 = "The selected table layout does not have the columns of this sheet. Select a layout made from this sheet or create a new one.";
        public const string FormModernNarrativeTitle = "Template tooling";
        public const string TemplateToolingEditorExecute = "Open template manager";
    }
}
