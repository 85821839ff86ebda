// Stand-in for the Excel object model (Microsoft.Office.Interop.Excel): holds in memory what the add-in sets and reads back.
using System;
using System.Text;
using System.Text.RegularExpressions;

namespace Microsoft.Office.Interop.Excel
{
    // Parses and writes A1 references ("B2", "$A$1:$C$4", "Sheet1!A1", "A:A", "3:3").
    internal static class A1Address
    {
        private static readonly Regex Part = new Regex(@"^\$?([A-Za-z]{0,3})\$?(\d*)$");

        public static void Parse(string address, out int row1, out int col1, out int row2, out int col2)
        {
            string text = address.Trim().TrimStart('=');
            int bang = text.LastIndexOf('!');
            if (bang >= 0)
            {
                text = text.Substring(bang + 1);
            }
            string[] parts = text.Split(':');
            // The two corners are kept in the order written, so "C4:A1" gives row1 4 and row2 1,
            // where Excel turns it into $A$1:$C$4.
            ParsePart(parts[0], out row1, out col1, true);
            if (parts.Length > 1)
            {
                ParsePart(parts[1], out row2, out col2, false);
            }
            else
            {
                row2 = row1;
                col2 = col1;
            }
        }

        public static string Format(int row1, int col1, int row2, int col2, bool rowAbsolute, bool columnAbsolute)
        {
            // Whole rows and whole columns as Excel writes them: "$3:$4", "$A:$B"; the whole sheet as its rows.
            if (col1 == 1 && col2 == Worksheet.MaxColumns)
            {
                string row = rowAbsolute ? "$" : string.Empty;
                return row + row1 + ":" + row + row2;
            }
            if (row1 == 1 && row2 == Worksheet.MaxRows)
            {
                string column = columnAbsolute ? "$" : string.Empty;
                return column + ColumnName(col1) + ":" + column + ColumnName(col2);
            }
            string first = Cell(row1, col1, rowAbsolute, columnAbsolute);
            return row1 == row2 && col1 == col2 ? first : first + ":" + Cell(row2, col2, rowAbsolute, columnAbsolute);
        }

        public static string ColumnName(int column)
        {
            var name = new StringBuilder();
            while (column > 0)
            {
                int rest = (column - 1) % 26;
                name.Insert(0, (char)('A' + rest));
                column = (column - 1) / 26;
            }
            return name.ToString();
        }

        private static string Cell(int row, int column, bool rowAbsolute, bool columnAbsolute)
        {
            return (columnAbsolute ? "$" : string.Empty) + ColumnName(column) + (rowAbsolute ? "$" : string.Empty) + row;
        }

        private static void ParsePart(string part, out int row, out int column, bool start)
        {
            Match match = Part.Match(part.Trim());
            if (!match.Success || match.Groups[1].Length == 0 && match.Groups[2].Length == 0)
            {
                throw new ArgumentException("Invalid cell reference: " + part);
            }
            // Letters are not capped at XFD and rows are not capped at the last sheet row, so
            // "ZZZ1" parses to column 18278; Excel refuses such references, and it throws
            // COMException rather than ArgumentException.
            column = 0;
            foreach (char c in match.Groups[1].Value.ToUpperInvariant())
            {
                column = column * 26 + (c - 'A' + 1);
            }
            row = match.Groups[2].Length > 0 ? int.Parse(match.Groups[2].Value) : 0;
            if (column == 0)
            {
                column = start ? 1 : Worksheet.MaxColumns;
            }
            if (row == 0)
            {
                row = start ? 1 : Worksheet.MaxRows;
            }
        }
    }
}
