using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Analytics;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model
{
    /// <summary>
    /// Counts the paints of the designer tables for the analytics, from the last reset on.
    /// </summary>
    public class TablePainterWatcher
    {
        public int PaintCount { get; private set; }

        public int FailedCount { get; private set; }

        internal void Painted(Table table, bool succeeded)
        {
            if (succeeded)
            {
                PaintCount++;
            }
            else
            {
                FailedCount++;
            }

            if (PaintCount + FailedCount == 1)
            {
                PridaniaFactory.GetInstance<AnalyticsService>().Log("Table", succeeded ? "FirstPaint" : "FirstPaintFailed", table.Columns.Count.ToString());
            }
        }

        public void Reset()
        {
            PaintCount = 0;
            FailedCount = 0;
        }
    }
}
