using System;
using System.Collections;
using System.Collections.Generic;

namespace Pridania.Miriro.Common.Data
{
    /// <summary>
    /// The named sample data sets a new table design is shown with.
    /// </summary>
    public class SampleDataFactory : IEnumerable<DataProvider>
    {
        private static readonly string[] MonitoringHeaders = { "Shape", "Textbox", "Checkbox", "Number", "Progressbar", "Quarterwheel", "Trend", "Status", "Date" };

        /// <summary>
        /// Rows with a value of every column kind, in the order shape, text, check, number, progress, quarter wheel, trend, status, date.
        /// </summary>
        public static object[][] SampleRows()
        {
            return new[]
            {
                new object[] { "Excavation", "Site prepared", true, 12500.0, 1.0, 1.0, "up", "G", new DateTime(2024, 3, 4) },
                new object[] { "Foundation", "Concrete poured", true, 48200.5, 0.75, 0.75, "const", "A", new DateTime(2024, 4, 15) },
                new object[] { "Structure", "Walls in progress", false, 96000.0, 0.4, 0.5, "down", "R", new DateTime(2024, 6, 3) },
                new object[] { "Roof", "Not started", false, 31000.0, 0.0, 0.0, "const", "U", new DateTime(2024, 8, 19) }
            };
        }

        public IEnumerator<DataProvider> GetEnumerator()
        {
            yield return new TableDataProvider(DataProvider.ToDataResult(MonitoringHeaders, SampleRows()), string.Empty)
            {
                Name = "06.01_15_MonitoringBauprozessInput"
            };
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
