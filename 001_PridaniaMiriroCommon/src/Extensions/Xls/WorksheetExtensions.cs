using System;
using Microsoft.Office.Interop.Excel;

namespace Pridania.Miriro.Common.Extensions.Xls
{
    public static class WorksheetExtensions
    {
        /// <summary>
        /// Rät die Zeile der Tabellenüberschrift: die erste der Zeilen 1 bis 10, in der mindestens 80 % der genutzten Spalten gefüllt sind.
        /// </summary>
        /// <returns>Die Zeilennummer (1-basiert), 0 wenn keine Überschrift gefunden wurde</returns>
        public static int GuessHeadline(this Worksheet sheet)
        {
            var usedColumns = sheet.Cells.SpecialCells(XlCellType.xlCellTypeLastCell, Type.Missing).Column;
            for (var row = 1; row <= 10; row++)
            {
                if (sheet.Application.WorksheetFunction.CountA(sheet.Rows[row]) >= usedColumns * 0.8)
                {
                    return row;
                }
            }

            return 0;
        }
    }
}
