/*
 * Converts between Excel column numbers and letters and splits A1 cell references into column and
 * row, limited to Excel's 16384 columns.
 */
using System;

namespace Pridania.Miriro.Common.Contribution.Xls {
    public static class NumberExcelColumnConverter {
        /// <summary>
        /// Wandelt eine Spaltennummer in die Buchstaben-Notation um: 3 -> "C"
        /// Gibt null zurück, wenn die Spalte außerhalb des gültigen Bereichs liegt
        /// </summary>
        /// <param name="column"></param>
        /// <returns></returns>
        public static string ConvertToANotation(int column) {
            if (column <= 0 || column >= 16385) {
                return null;
            }
            var result = string.Empty;
            while (column > 0) {
                // Letters form a base 26 with no zero digit, so one is subtracted before taking
                // the remainder: 27 gives index 0, 'A', then column (27-0)/26 = 1, another 'A',
                // result "AA"; 52 gives 'Z', then 1, giving "AZ".
                var index = (column - 1) % 26;
                result = Convert.ToChar('A' + index) + result;
                column = (column - index) / 26;
            }

            return result ?? String.Empty;
        }

        public static string ConvertToA1Notation(int column, int row) {
            return $"{ConvertToANotation(column)}{row}";
        }

        public static readonly string AddressIdentifier = "$";

        /// <summary>
        /// Nimmt einen Zellverweis in der A1 enthalten: "C8"
        /// Gibt ein ExcelCellReference-Objekt
        /// </summary>
        /// <param name="a1Notation"></param>
        /// <returns></returns>
        public static ExcelCellReference ConvertFromA1Notation(string a1Notation) {
            var positionInString = 0;
            // Dollar signs of absolute references are removed and letters uppercased, so "$c$8"
            // becomes "C8"; a null argument throws here.
            a1Notation = a1Notation.ToUpper().Replace(AddressIdentifier, string.Empty);

            //iterate through the string characters until we reach first digit
            while (positionInString < a1Notation.Length && char.IsLetter(a1Notation[positionInString])) {
                positionInString++;
            }
            var column = a1Notation.Substring(0, positionInString);
            int row;

            // An empty or non-numeric row part yields the reference (0, 0), while a column beyond
            // the limit only zeroes the column, so "XFE1" gives (0, 1).
            if (int.TryParse(a1Notation.Substring(positionInString, a1Notation.Length - positionInString), out row)) {
                var columnResult = GetNumberValue(column);
                return new ExcelCellReference(columnResult, row);
            } else {
                return new ExcelCellReference(0, 0);
            }
        }

        private static int GetNumberValue(string a1Column) {
            if (a1Column == null) {
                return 0;
            }
            a1Column = a1Column.ToUpper();

            var result = 0;
            var factor = 1;
            // Digits are read from the right with weights 1, 26, 676, so "AB" gives 2 + 1*26 = 28.
            for (var index = a1Column.Length - 1; index >= 0; index--) {
                result += (a1Column[index] - 'A' + 1) * factor;
                factor *= 26;
            }
            const int maxExcelColumn = 16384;
            if (result <= maxExcelColumn) {
                return result;
            } else {
                return 0;
            }
        }
    }
}
