/*
 * Lists summary choices for a number column: none, total, or average.
 */
namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model.ColumnsInternal
{
    public enum NumberColumnSummaryMode
    {
        None,
        Total,
        Average
    }
}
