using System;
using System.Collections.Generic;
using System.Linq;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Common.Model;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model
{
    /// <summary>
    /// The seperator line that closes the table under its last row (and summary), one shape a column.
    /// </summary>
    public class FinalSeperator : IDisposable
    {
        private bool showFinalSeperator;

        public FinalSeperator(Table table)
        {
            Table = table;
        }

        internal event Action<Table> ShowFinalSeperatorChanged;

        public Table Table { get; private set; }

        /// <summary>
        /// The line's shapes; null while none are drawn.
        /// </summary>
        public List<FinalSeperatorShape> Shapes { get; private set; }

        public bool ShowFinalSeperator
        {
            get { return showFinalSeperator; }
            set
            {
                if (showFinalSeperator != value)
                {
                    showFinalSeperator = value;
                    ShowFinalSeperatorChanged?.Invoke(Table);
                }
            }
        }

        public bool Required => ShowFinalSeperator && Table.Columns.Count > 0 && Table.Rows.Count > 0;

        public bool HasShape(int shapeId) => Shapes?.Any(s => s.IsEqualShape(shapeId)) == true;

        /// <summary>
        /// Draws the line half a row margin under the lowest row or summary shape.
        /// </summary>
        public void CreatePptShapes()
        {
            Clear();
            var bottoms = Table.Cells().AllItems().Select(c => c.Adorner.BoundingShape.Top + c.Adorner.BoundingShape.Height)
                .Concat(Table.Summary.Cells.AllItems().Select(c => c.Adorner.BoundingShape.Bottom()));
            var top = bottoms.DefaultIfEmpty(Table.Adorner.Top).Max() + Table.RowsMargin / 2;
            Shapes = Table.Columns.AllItems()
                .Select(c => new FinalSeperatorShape(c, Seperator.AddLine(Table, PridaniaPptElementTags.GridFinalSeperator, c.Adorner.Left, top, c.Adorner.Width)))
                .ToList();
        }

        public float ShapeBottom() => Shapes?.Select(s => s.UnderlyingShape.Bottom()).DefaultIfEmpty(0f).Max() ?? 0f;

        /// <summary>
        /// Deletes the line's shapes.
        /// </summary>
        public void Clear()
        {
            Shapes?.ForEach(s => s.UnderlyingShape.SafeDelete());
            Shapes = null;
        }

        public void Dispose()
        {
            Shapes = null;
        }
    }
}
