namespace Pridania.Miriro.Xls.Components.TemplateTooling.Model
{
    /// <summary>
    /// How the rows handed to PowerPoint were chosen.
    /// </summary>
    public enum DataType
    {
        ByGivenIndices = 1,
        BySelectedIndices = 2
    }
}
