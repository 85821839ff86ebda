using Microsoft.Office.Interop.PowerPoint;

namespace Pridania.Miriro.Common.Service
{
    /// <summary>
    /// Follows the selection in the host's active window
    /// </summary>
    public interface ISelectionService
    {
        /// <summary>
        /// The current selection, null when there is none
        /// </summary>
        Selection Selection();
    }
}
