/*
 * Lists table kinds: dynamic grid, design, or an unexpected type.
 */
namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model
{
    public enum TableType
    {
        DynamicGrid,
        Design,
        Unexpected
    }
}
