// Stand-in for the Excel object model (Microsoft.Office.Interop.Excel): holds in memory what the add-in sets and reads back.
using System;
using System.Linq;

namespace Microsoft.Office.Interop.Excel
{
    public class WorksheetFunction
    {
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
