/*
 * Collects workbook and worksheet descriptions from Excel, either for every visible running
 * workbook or for one file, which is taken from a running instance when it is open there and
 * otherwise opened in a new one. Each result maps an XlsBookName to its worksheet list, and each
 * wrapper is disposed once that map is built.
 */
using System.Linq;
using Pridania.Miriro.Common.Exceptions;

namespace Pridania.Miriro.Common.Contribution.Xls {
    public class ExcelServiceAdapter {
        public ExcelServiceAdapter() {
        }

        public RunningSheetsServiceResult CollectSheets() {
            // ToArray fixes one set of wrappers, because RunningWorkbooks is lazy and enumerating
            // it again for the dictionary and for disposal would create separate wrappers.
            var runningWorkbooks = new RunningExcelResolver().RunningWorkbooks().ToArray();

            var resultData = new RunningSheetsServiceResult(
                runningWorkbooks.ToDictionary(a => a.ToXlsBookName(), a => a.ToWorksheets()));

            // These wrappers carry mode None, so disposing them leaves the user's workbooks and
            // Excel open.
            foreach (var workbook in runningWorkbooks) {
                workbook.Dispose();
            }

            return resultData;
        }

        public RunningSheetsServiceResult CollectSheets(string fileName) {
            var excelWrapper = CreateExcelWrapper(fileName, ExcelFileOpenMode.Open);
            // A null wrapper is allowed in using; the check below turns it into a
            // PridaniaException.
            using (excelWrapper) {
                if (excelWrapper == null) {
                    throw new PridaniaException("Fehler beim Öffnen des Workbooks " + fileName);
                }
                return new RunningSheetsServiceResult(new[] { excelWrapper }.ToDictionary(a => a.ToXlsBookName(), a => a.ToWorksheets()));
            }
        }

        private ExcelWrapper CreateExcelWrapper(string workbookPath, ExcelFileOpenMode createExcelFileMode) {
            var excelProxy = new RunningExcelResolver().ResolveByFile(workbookPath);
            if (excelProxy != null) {
                return excelProxy;
            }
            // The Open flag is tested bitwise, so any combined mode that includes Open also opens
            // the file; OpenFileResolver may still return null.
            if ((createExcelFileMode & ExcelFileOpenMode.Open) == ExcelFileOpenMode.Open) {
                return new OpenFileResolver().ResolveByFile(workbookPath);
            } else {
                throw new PridaniaException("Fehler bei der Integration, ggf. muss PRIDANIA.Miriro.Common wher das Berechtigungswesen edstalbilisiert werden.");
            }
        }

        public XlsWorksheet XlsWorksheet(string excelFileName, string excelFilePath, string excelSheetName, string excelSheetTableName, int? headlineRow) {
            using (var excelWrapper = CreateExcelWrapper(excelFilePath, ExcelFileOpenMode.Open)) {
                if (excelWrapper == null) {
                    throw new PridaniaException("Fehler beim Öffnen des Workbooks " + excelFilePath);
                }
                var sheet = excelWrapper.GetWorksheet(excelSheetName);
                return sheet.ToXlsWorksheet(excelSheetName, excelSheetTableName, headlineRow);
            }
        }
    }
}
