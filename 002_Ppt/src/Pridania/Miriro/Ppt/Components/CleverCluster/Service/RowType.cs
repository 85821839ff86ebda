/*
 * Marks a row as either a standard row or a separator.
 */
namespace Pridania.Miriro.Ppt.Components.CleverCluster.Service
{
    public enum RowType
    {
        Standard,
        Separator
    }
}
