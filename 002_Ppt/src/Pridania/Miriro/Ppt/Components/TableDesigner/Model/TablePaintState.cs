/*
 * Lists a table's paint states: normal, error, or unexpected.
 */
namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model
{
    public enum TablePaintState
    {
        Normal,
        Error,
        Unexpected
    }
}
