/*
 * Keeps the seperator lines drawn for the summary row, each wrapped with its column. The table can
 * find a line by its shape id, and all the lines can be deleted together.
 */
using System.Collections.Generic;
using System.Linq;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Common.Model;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model
{
    /// <summary>
    /// The seperator lines under the summary cells of the columns that show seperators.
    /// </summary>
    public class SummarySeperator
    {
        public SummarySeperator(Summary owner)
        {
            Owner = owner;
        }

        public Summary Owner { get; private set; }

        public List<SummarySeperatorShape> Shapes { get; } = new List<SummarySeperatorShape>();

        public bool HasShape(int shapeId) => Shapes.Any(s => s.UnderlyingShape.IsValid() && s.UnderlyingShape.Id == shapeId);

        internal void Add(Column column, float top)
        {
            // The line spans the column's left edge and width at the given top. It is drawn for
            // the owning table and tagged as a summary seperator.
            var shape = Seperator.AddLine(Owner.Table, PridaniaPptElementTags.GridSummarySeperator, column.Adorner.Left, top, column.Adorner.Width);
            Shapes.Add(new SummarySeperatorShape(Owner, column, shape));
        }

        internal void Remove()
        {
            // Every line is deleted before the list is emptied; afterwards HasShape is false for
            // any id.
            Shapes.ForEach(s => s.UnderlyingShape.SafeDelete());
            Shapes.Clear();
        }
    }
}
