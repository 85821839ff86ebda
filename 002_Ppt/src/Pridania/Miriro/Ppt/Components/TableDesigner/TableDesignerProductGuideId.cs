namespace Pridania.Miriro.Ppt.Components.TableDesigner
{
    /// <summary>
    /// Names of the product tours of the table designer
    /// </summary>
    public static class TableDesignerProductGuideId
    {
        public const string AddTableProductGuide = "Table Designer: Add Table";
    }
}
