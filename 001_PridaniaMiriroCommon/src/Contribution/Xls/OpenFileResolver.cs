/*
 * Opens an Excel workbook through COM interop and wraps it in an ExcelWrapper. ResolveByFile first
 * unifies the given path, then calls LoadWorkbook with close-on-dispose flags only when the result
 * is a URL or an existing file.
 */
using System;
using Pridania.Miriro.Common.Exceptions;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Service.Cloud;
using Microsoft.Office.Interop.Excel;
using Application = Microsoft.Office.Interop.Excel.Application;
using Action = System.Action;

namespace Pridania.Miriro.Common.Contribution.Xls {
    public class OpenFileResolver {
        public OpenFileResolver() {
        }
        public virtual ExcelWrapper ResolveByFile(string fileName) {
            var unifier = PridaniaFactory.GetCreateInstance<NetworkPathConverter>();
            var unifiedFileName = unifier.UnifyFilePath(fileName, NetworkPathConverter.Transform.TryLocal | NetworkPathConverter.Transform.TryUrl);
            if (unifiedFileName.IsUrl() || unifiedFileName.Exists()) {
                return LoadWorkbook(unifiedFileName, ExcelFileOpenMode.CloseWorkbookOnDispose | ExcelFileOpenMode.CloseApplicationOnDispose);
            }

            // Callers get null, not an exception, when a path is neither a URL nor an existing
            // file.
            return null;
        }

        public ExcelWrapper LoadWorkbook(string workbookPath, ExcelFileOpenMode mode) {
            var application = new Microsoft.Office.Interop.Excel.ApplicationClass();
            application.Visible = (mode & ExcelFileOpenMode.Visible) == ExcelFileOpenMode.Visible;
            Workbook workbook;
            try {
                workbook = application.Workbooks.Open(workbookPath);
            } catch {
                // Quits the Excel instance created just above so that a failed open does not leave
                // it running, then rethrows the original exception.
                application.Quit();
                throw;
            }
            var excelWrapper = new ExcelWrapper(workbook, mode);
            // Only visible sessions are brought to the front.
            if ((mode & ExcelFileOpenMode.Visible) == ExcelFileOpenMode.Visible) {
                excelWrapper?.BringExcelToForeground();
            }
            return excelWrapper;
        }
    }
}
