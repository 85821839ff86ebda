/*
 * Links one summary cell to its summary and its column. The adorner that holds the cell's text box
 * is set afterwards through the internal setter, so it is null until then.
 */
using System;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model
{
    /// <summary>
    /// The cell of the summary row under a column.
    /// </summary>
    public class SummaryCell : IDisposable
    {
        public SummaryCell(Summary summary, Column column)
        {
            Summary = summary ?? throw new ArgumentNullException(nameof(summary));
            Column = column ?? throw new ArgumentNullException(nameof(column));
        }

        public Summary Summary { get; private set; }

        public Column Column { get; private set; }

        public Table Table => Summary.Table;

        public SummaryCellAdorner Adorner { get; internal set; }

        public void Dispose()
        {
            // The null check covers a cell whose adorner was never set.
            Adorner?.Dispose();
        }
    }
}
