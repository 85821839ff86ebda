/*
 * Builds a fixed sample grid of nine columns and three data rows, one column per code in Codes.
 * Every header and cell is computed from its code and row, so no workbook or other source is read.
 * Headers and Items both run over the same code list, which keeps header count and column count
 * equal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pridania.Miriro.Common.Contribution.Models;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model
{
    /// <summary>
    /// Sample data with a column of each column kind, headed by the kind's letter, for designing table layouts.
    /// </summary>
    public class TemplateDataProvider : DataProvider
    {
        /// <summary>
        /// The order here sets the column order: code i becomes column i + 1.
        /// </summary>
        private static readonly string[] Codes = { "S", "T", "C", "N", "P", "H", "TR", "R", "D" };

        public TemplateDataProvider()
            : this(Codes)
        {
        }

        /// <summary>
        /// Subclasses can pass other codes. A code that SampleValue does not list falls to its
        /// default branch and still yields text values.
        /// </summary>
        protected TemplateDataProvider(IList<string> codes)
            : base(nameof(TemplateDataProvider), string.Empty, Headers(codes), Items(codes))
        {
        }

        /// <summary>
        /// Header numbers are one-based, so "S" is 1 and "D" is 9.
        /// </summary>
        private static IEnumerable<DataHeader> Headers(IList<string> codes) => codes.Select((c, i) => new DataHeader(c, i + 1));

        private static IEnumerable<DataItem> Items(IList<string> codes)
        {
            // Rows 2 to 4 map to sample index 0 to 2. That index must stay below 3, because the
            // "TR" and "R" branches read three-element arrays.
            for (int row = 2; row <= 4; row++)
            {
                for (int column = 1; column <= codes.Count; column++)
                {
                    var value = SampleValue(codes[column - 1], row - 2);
                    // The sample value is passed as both value arguments. With nine codes, 3 × 9 =
                    // 27 items are yielded lazily in row-major order.
                    yield return new DataItem(value, value, row, column);
                }
            }
        }

        private static object SampleValue(string code, int index)
        {
            switch (code)
            {
                case "C":
                    // Alternates across rows: true, false, true.
                    return index % 2 == 0;
                case "N":
                    // Grows with the row, for example row 3 gives index 1 and 1250.5 × 2 = 2501.
                    return 1250.5 * (index + 1);
                case "P":
                case "H":
                    return 0.25 * (index + 1);
                case "TR":
                    return new[] { "up", "const", "down" }[index];
                case "R":
                    return new[] { "red", "amber", "green" }[index];
                case "D":
                    // One month later for each row, counted from a fixed first day.
                    return new DateTime(2020, 1, 1).AddMonths(index);
                default:
                    // Plain text such as "S 1" for code "S" in row 2.
                    return $"{code} {index + 1}";
            }
        }
    }
}
