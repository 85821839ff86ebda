namespace Pridania.Miriro.Xls.Components.TemplateTooling.Model
{
    /// <summary>
    /// Which rows of the sheet are handed to PowerPoint.
    /// </summary>
    public enum IndicesType
    {
        ByFilter,
        BySelection,
        Complete
    }
}
