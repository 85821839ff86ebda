namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model.ColumnsInternal
{
    /// <summary>
    /// State a RAG (red, amber, green) cell shows.
    /// </summary>
    public enum RagStatus
    {
        Unknown,
        Red,
        Amber,
        Green,
        Complete
    }
}
