using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Pridania.Miriro.Common.Exceptions;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Utils;
using Microsoft.Office.Interop.Excel;
using XlWindowState = Microsoft.Office.Interop.Excel.XlWindowState;

namespace Pridania.Miriro.Common.Contribution.Xls {
    /// <summary>
    /// Converts Excel interop objects (wrappers, worksheets) into the Xls* model objects used by
    /// the rest of the library.
    /// </summary>
    public static class ExcelExtensions {
        /// <summary>
        /// Excel-Book-object to XlsBookName-object with the filename.
        /// </summary>
        /// <param name="excelWrapper"></param>
        /// <returns></returns>
        public static XlsBookName ToXlsBookName(this ExcelWrapper excelWrapper) {
            return new XlsBookName(excelWrapper.FullName, excelWrapper.Name);
        }

        /// <summary>
        /// Returns an empty list when the wrapper holds no workbook. Sheets whose name cannot be
        /// read, or is empty, are left out.
        /// </summary>
        public static SortableBindingList<XlsWorksheet> ToWorksheets(this ExcelWrapper excelWrapper) {
            var worksheets = new SortableBindingList<XlsWorksheet>();
            if (excelWrapper.Workbook != null) {
                foreach (var sheet in (IEnumerable) excelWrapper.Workbook.Worksheets) {
                    var worksheet = sheet as Worksheet;
                    if (worksheet != null) {
                        // A failing COM call yields null here instead of throwing, so that sheet
                        // is skipped.
                        var sheetName = Execute.Call(() => worksheet.Name, null, Execute.CatchMode.CatchDoNothing);
                        if (!string.IsNullOrEmpty(sheetName)) {
                            // An empty table name keeps every table on the sheet.
                            worksheets.Add(worksheet.ToXlsWorksheet(sheetName, string.Empty));
                        }
                    }
                }
            }
            return worksheets;
        }

        /// <summary>
        /// headlineRow is used only when the sheet has no autofilter. With an autofilter, the
        /// autofilter's top row always wins.
        /// </summary>
        public static XlsWorksheet ToXlsWorksheet(this Worksheet sheet, string sheetName, string tableName, int? headlineRow = null) {
            // Type = XlsWorksheetType.None as default
            var type = XlsWorksheetType.None;

            // Vorhandenen Tabellen zählen
            var tabellenAnzahl = sheet.ListObjects.Count;

            // Zeile, in der sich die Tabelle befindet, ermitteln
            int headlineInRow;

            // Autofilter nicht aktiv?
            if (!sheet.AutoFilterMode) {
                // Nach Zeile suchen, in der sich die Tabelle befindet
                headlineInRow = headlineRow ?? sheet.GetRowWithTableHeadline();
            }
            // Autofilter aktiv
            else {
                // Zeile mit dem Autofilter
                headlineInRow = sheet.GetRowWithAutofilter();
            }

            // Autofilter aktiv?
            if (sheet.AutoFilterMode) {
                // Gibt es eine Tabelle UND ein Autofilter, dann handelt es sich um Typ Mixed
                if (tabellenAnzahl > 0) {
                    // Type is Mixed for autofilter plus tables, AutoFilter for an autofilter
                    // alone, Tables for tables alone, and None otherwise.
                    type = XlsWorksheetType.Mixed;
                }
                // Ansonsten ist der Typ nur reine Autofilter
                else {
                    type = XlsWorksheetType.AutoFilter;
                }
            }
            // Autofilter nicht aktiv, aber Tabellenanzahl größer 0?
            else if (tabellenAnzahl > 0) {
                // Dann ist es ein Tabellenblatt
                type = XlsWorksheetType.Tables;
            }

            // Tabelle ermitteln und Tabellenobjekt initialisieren
            var excelTable = sheet.ListObjects.ToEnumerable<ListObject>().Where(a => (string.IsNullOrEmpty(tableName) || a.Name.Equals(tableName, StringComparison.InvariantCultureIgnoreCase))).Select(a => {
                // The table name is matched case-insensitively. A name that matches nothing gives
                // an empty table array rather than an error.
                return new XlsTable(a);
            });

            // ToArray builds the XlsTable objects now, while the sheet is still reachable. The
            // Select is lazy, so without it they would only be built when the result is first
            // enumerated.
            return new XlsWorksheet(sheetName, type, sheet, headlineInRow, excelTable.ToArray());
        }

        /// <summary>
        /// Returns 0 when the sheet has no autofilter.
        /// </summary>
        private static int GetRowWithAutofilter(this Worksheet sheet) {
            var rowWithAutofilter = 0;

            if (sheet.AutoFilterMode) {
                var autoFilterRange = sheet.AutoFilter.Range;
                rowWithAutofilter = autoFilterRange.Row;
            }
            return rowWithAutofilter;
        }

        /// <summary>
        /// Returns 0 when none of rows 1 to 10 qualifies. Example: if the last used cell is in
        /// column 10, a row needs at least 8 non-empty cells.
        /// </summary>
        private static int GetRowWithTableHeadline(this Worksheet sheet) {
            //  Zeile, in der sich eine Tabelle befindet, auf Null setzen
            var rowWithTableHeadline = 0;

            // Auf die Zeilen 1 bis max. 10  prüfen
            // Hinweiß: Wird die Zeile der Tabelle 10 überschreitet, wird keine Tabelle gefunden
            for (var currentRow = 1; currentRow <= 10; currentRow++) {
                // Anzahl der gefüllten Zellen in Zeile X muss mindestens 80 % der genutzten Spaltenanzahl erreichen, um eine Tabelle zu finden
                if ((int) sheet.Application.WorksheetFunction.CountA(sheet.Rows[currentRow]) >= sheet.Cells.SpecialCells(XlCellType.xlCellTypeLastCell, Type.Missing).Column * 0.8) {

                    // Wir haben eine mögliche Zeile einer Tabellenüberschrift gefunden
                    rowWithTableHeadline = currentRow;

                    // Wenn die Row einer Tabelle gefunden wurde, Schleife verlassen
                    break;
                }
            }
            return rowWithTableHeadline;
        }
    }
}
