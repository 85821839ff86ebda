// Stand-in for the Excel object model (Microsoft.Office.Interop.Excel): holds in memory what the add-in sets and reads back.
using System;
using System.Linq;

namespace Microsoft.Office.Interop.Excel
{
    public class WorksheetFunction
    {
        // Position of the first cell of the row or column range whose value equals Arg1 (match type 0).
        public double Match(object Arg1, object Arg2, object Arg3 = null)
        {
            var range = (Range)Arg2;
            bool inRow = range.Row == range.LastRow;
            int first = inRow ? range.Column : range.Row;
            int last = inRow ? Math.Min(range.LastColumn, range.Worksheet.UsedRange.LastColumn) : Math.Min(range.LastRow, range.Worksheet.UsedRange.LastRow);
            for (int i = first; i <= last; i++)
            {
                object value = inRow ? range.Worksheet.Cells[range.Row, i].Value : range.Worksheet.Cells[i, range.Column].Value;
                if (string.Equals(Convert.ToString(value), Convert.ToString(Arg1), StringComparison.OrdinalIgnoreCase))
                {
                    return i - first + 1;
                }
            }
            throw new System.Runtime.InteropServices.COMException("Unable to get the Match property of the WorksheetFunction class");
        }

        // Counts the cells that are not empty in the ranges (other arguments count as one value each).
        public double CountA(object Arg1, params object[] Args)
        {
            double count = 0;
            foreach (object arg in new[] { Arg1 }.Concat(Args ?? new object[0]))
            {
                if (arg is Range range)
                {
                    count += range.Worksheet.Values.Keys.Count(a => range.Contains(a.Item1, a.Item2));
                }
                else if (arg != null && !(arg is System.Reflection.Missing))
                {
                    count++;
                }
            }
            return count;
        }
    }
}
