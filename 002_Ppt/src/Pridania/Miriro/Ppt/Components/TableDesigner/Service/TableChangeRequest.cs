/*
 * Lists five kinds of table change request, from selection changes and undo/redo to timer ticks
 * and explicit refreshes.
 */
namespace Pridania.Miriro.Ppt.Components.TableDesigner.Service
{
    public enum TableChangeRequest
    {
        SelectionChanged,
        UndoRedo,
        Timer,
        ModelChanged,
        RefreshRequested
    }
}
