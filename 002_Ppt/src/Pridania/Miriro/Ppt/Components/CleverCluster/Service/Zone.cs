namespace Pridania.Miriro.Ppt.Components.CleverCluster.Service
{
    /// <summary>
    /// Where an edge lies relative to a row or column, in the order of the axis
    /// </summary>
    public enum Zone
    {
        Before,
        AtStart,
        Inside,
        AtEnd,
        Beyond
    }
}
