/*
 * Keeps the summary cells in a thread-safe read-only list whose Add and Clear can be reached only
 * from inside this assembly.
 */
using System.Linq;
using Pridania.Miriro.Common.Contribution;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model
{
    /// <summary>
    /// The cells of the summary row, left to right.
    /// </summary>
    public class SummaryCells : ThreadSafeReadOnlyList<SummaryCell>
    {
        /// <summary>
        /// Cells without an adorner give null and never match any id.
        /// </summary>
        public bool ContainsShapeId(int shapeId) => AllItems().Any(c => c.Adorner?.BoundingShapeId == shapeId);

        internal void Add(SummaryCell cell)
        {
            AddItem(cell);
        }

        internal void Clear()
        {
            foreach (var cell in AllItems())
            {
                RemoveItem(cell);
            }
        }
    }
}
