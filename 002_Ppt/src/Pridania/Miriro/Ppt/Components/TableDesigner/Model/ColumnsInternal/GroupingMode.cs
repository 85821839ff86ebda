/*
 * Lists column grouping choices: none, grouping by value, or ExcelGrouping.
 */
namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model.ColumnsInternal
{
    public enum GroupingMode
    {
        NoGrouping,
        ValueGrouping,
        ExcelGrouping
    }
}
