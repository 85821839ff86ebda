namespace Pridania.Miriro.Common.Contribution.OfficeUI
{
    /// <summary>
    /// Xml schema
    /// </summary>
    public static class XmlSchema
    {
        /// <summary>
        /// Xml begin menu
        /// </summary>
        public static string BeginMenu { get; private set; } = @"<menu xmlns=""http://schemas.microsoft.com/office/2009/07/customui"">";

        /// <summary>
        /// Xml end menu
        /// </summary>
        public static string EndMenu { get; private set; } = @"</menu>";
    }
}
