/*
 * Yields a named sample DataProvider whose table comes from static captions and rows of values.
 * The nested Sample class turns the captions into numbered headers and each value into a DataItem
 * at its row and column.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Pridania.Miriro.Common.Contribution.Models;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model
{
    /// <summary>
    /// The named sample data sets a new table design is shown with; their column captions name the column kinds.
    /// </summary>
    public class SampleDataFactory : IEnumerable<DataProvider>
    {
        /// <summary>
        /// The captions pair with row values by position. A row with fewer values gets null-valued
        /// items from DataProvider for the missing columns, and a value past the last caption
        /// matches no header.
        /// </summary>
        private static readonly string[] MonitoringHeaders = { "Shape", "Textbox", "Checkbox", "Number", "Progressbar", "Quarterwheel", "Trend", "Status", "Date" };

        private static readonly object[][] MonitoringRows =
        {
            new object[] { "Excavation", "Site prepared", true, 12500.0, 1.0, 1.0, "up", "green", new DateTime(2024, 3, 4) },
            new object[] { "Foundation", "Concrete poured", true, 48200.5, 0.75, 0.75, "const", "amber", new DateTime(2024, 4, 15) },
            new object[] { "Structure", "Walls in progress", false, 96000.0, 0.4, 0.5, "down", "red", new DateTime(2024, 6, 3) }
        };

        public IEnumerator<DataProvider> GetEnumerator()
        {
            // Each enumeration builds a new Sample, so its headers and items are never shared
            // between enumerations.
            yield return new Sample("06.01_15_MonitoringBauprozessInput", MonitoringHeaders, MonitoringRows);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private sealed class Sample : DataProvider
        {
            /// <summary>
            /// Columns are numbered from 1 and rows from 2. For example, the third row's "down"
            /// value at index 6 becomes row 4, column 7. Each value is passed as both DataItem
            /// arguments.
            /// </summary>
            internal Sample(string name, string[] headers, object[][] rows)
                : base(name, string.Empty,
                    headers.Select((caption, index) => new DataHeader(caption, index + 1)),
                    rows.SelectMany((row, rowIndex) => row.Select((value, index) => new DataItem(value, value, rowIndex + 2, index + 1))))
            {
            }
        }
    }
}
