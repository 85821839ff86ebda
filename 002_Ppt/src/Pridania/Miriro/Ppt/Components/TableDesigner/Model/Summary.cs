/*
 * Holds the summary row of one table: a list of cells, an adorner that owns the row's bounding
 * shape and its seperators, and a visibility flag whose changes go to the table's listeners. The
 * bounding shape's style is checked against, and read into, the table layout's summary style.
 * Clear deletes the row's shapes from the slide and empties the cells. Dispose only disposes and
 * drops the cells, so all shapes stay on the slide.
 */
using System;
using Pridania.Miriro.Common.Model.Base;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model
{
    /// <summary>
    /// The summary row of a table: a cell under each column that sums its values up.
    /// </summary>
    public class Summary : IDisposable
    {
        private bool visible;

        public Summary(Table table)
        {
            // Without a table, later calls to Table.Layout, and the adorner's calls to
            // Table.Presentation, would have nothing to reach.
            Table = table ?? throw new ArgumentNullException(nameof(table));
            Cells = new SummaryCells();
            Adorner = new SummaryAdorner(this);
        }

        internal event Action<Table> VisibleChanged;

        public Table Table { get; private set; }

        public SummaryCells Cells { get; private set; }

        public SummaryAdorner Adorner { get; private set; }

        public bool Visible
        {
            get { return visible; }
            set
            {
                // Writing the current value raises nothing, so VisibleChanged fires only on a real
                // change.
                if (visible != value)
                {
                    visible = value;
                    VisibleChanged?.Invoke(Table);
                }
            }
        }

        public SameResult BoundingShapeHasValidPropertyValues() => Table.Layout.SummaryStyle.DoHasSamePropertyValues(Adorner.BoundingShape);

        public void BoundingShapeFromSource(Shape shape) => Table.Layout.SummaryStyle.DoFromSource(shape);

        /// <summary>
        /// Deletes the summary's shapes and cells.
        /// </summary>
        public void Clear()
        {
            // Each cell's shape is deleted before the cell is disposed, because disposing a cell's
            // adorner only sets its BoundingShape to null and would leave the text box on the
            // slide.
            foreach (var cell in Cells.AllItems())
            {
                cell.Adorner?.Remove();
                cell.Dispose();
            }
            Cells.Clear();
            Adorner.Remove();
        }

        public void Dispose()
        {
            foreach (var cell in Cells.AllItems())
            {
                cell.Dispose();
            }
            Cells.Clear();
        }
    }
}
