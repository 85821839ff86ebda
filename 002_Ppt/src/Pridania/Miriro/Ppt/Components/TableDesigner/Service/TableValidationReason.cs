/*
 * Gives the reason attached to a table validation: invalid adorner coordinates, invalid cell
 * coordinates, or any other reason.
 */
namespace Pridania.Miriro.Ppt.Components.TableDesigner.Service
{
    public enum TableValidationReason
    {
        Other,
        InvalidTableAdornerCoordinates,
        InvalidTableCellsCoordinates
    }
}
