/*
 * Holds one workbook and its Excel application, and uses the Mode flags to decide what Dispose
 * does: close the workbook without saving, quit the application, or only drop both references.
 * Lookups by name or address run through Execute.Call with CatchDoNothing and return null, or an
 * empty string for the names, when no value was produced. Callers therefore test results instead
 * of catching COM errors.
 */
using System;
using System.Runtime.CompilerServices;
using Pridania.Miriro.Common.Exceptions;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Utils;
using Pridania.Miriro.Common.Win32;
using Microsoft.Office.Interop.Excel;

namespace Pridania.Miriro.Common.Contribution.Xls {
    /// <summary>
    /// Excel-Wrapper für ein Workbook und dessen Excel-Anwendung
    /// </summary>
    public class ExcelWrapper : IDisposable {

        public ExcelWrapper(Microsoft.Office.Interop.Excel.Workbook workbook, ExcelFileOpenMode mode) {
            this.Workbook = workbook;
            // The workbook must not be null here, because its Application is read at once.
            this.Application = workbook.Application;
            this.Mode = mode;
        }

        /// <summary>
        /// Excel workbook.
        /// </summary>
        public Workbook Workbook { get; private set; }

        /// <summary>
        /// Application object.
        /// </summary>
        public Application Application { get; private set; }

        /// <summary>
        /// The mode in which the excel file was opend.
        /// </summary>
        public ExcelFileOpenMode Mode { get; private set; }

        public void Save() {
            Workbook.Save();
        }

        public bool Saved {
            get {
                // After Dispose the workbook reference is null, so this reports false.
                return Workbook?.Saved ?? false;
            }
        }

        public void BringExcelToForeground() {
            // A minimized window has to be restored before it is brought to the foreground.
            if (Application.ActiveWindow.WindowState == XlWindowState.xlMinimized) {
                Application.ActiveWindow.WindowState = XlWindowState.xlNormal;
            }
            // The handle of the active window is an integer and is wrapped into an IntPtr for the
            // Win32 call.
            User32.SetForegroundWindow(new IntPtr(Application.ActiveWindow.Hwnd));
        }

        public bool ContainsWorkbook(string name) {
            // Only the short name is compared, with ordinal case-sensitive equality, not the full
            // path.
            return Workbook.Name == name;
        }

        public virtual Worksheet GetWorksheet(string name) {
            Worksheet result = null;
            Execute.Call(() => {
                result = Workbook.Worksheets[name] as Worksheet;
            }, Execute.CatchMode.CatchDoNothing);

            return result;
        }

        public Name GetDefinedName(string name) {
            Microsoft.Office.Interop.Excel.Name result = null;
            Execute.Call(() => {
                result = Workbook.Names.Item(name); 
            }, Execute.CatchMode.CatchDoNothing);

            return result;
        }

        public Range GetRange(string sheetName, string address) {
            Microsoft.Office.Interop.Excel.Range result = null;
            Execute.Call(() => {
                // A sheet name that is not found gives null through the null-conditional and never
                // reaches the range lookup.
                result = GetWorksheet(sheetName)?.Range[address];
            }, Execute.CatchMode.CatchDoNothing);

            return result;
        }

        public Range GetRange(Worksheet sheet, string address) {
            Microsoft.Office.Interop.Excel.Range result = null;
            Execute.Call(() => {
                result = sheet?.Range[address];
            }, Execute.CatchMode.CatchDoNothing);

            return result;
        }

        public string Name {
            get {
                return Execute.Call(() => Workbook.Name, string.Empty, Execute.CatchMode.CatchDoNothing);
            }
        }

        public string FullName {
            get {
                return Execute.Call(() => Workbook.FullName, string.Empty, Execute.CatchMode.CatchDoNothing);
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose() {
            // The workbook is closed before the application may be quit, and both references are
            // cleared whatever the mode; a repeated call finds them null and closes or quits
            // nothing again.
            CloseWorkbook();
            CloseApplicationIfApplicable();

            GCUtils.CollectTwoTwice();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CloseWorkbook() {
            if ((Mode & ExcelFileOpenMode.CloseWorkbookOnDispose) == ExcelFileOpenMode.CloseWorkbookOnDispose) {
                // Close(false) discards unsaved changes.
                Workbook?.Close(false);
            }
            this.Workbook = null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CloseApplicationIfApplicable() {
            // The flag test requires the whole CloseApplicationOnDispose value; wrappers from
            // RunningExcelResolver use None and leave Excel running.
            if ((Mode & ExcelFileOpenMode.CloseApplicationOnDispose) == ExcelFileOpenMode.CloseApplicationOnDispose) {
                Application?.Quit();
            }
            this.Application = null;
        }
    }
}
