using System;

namespace Pridania.Miriro.Common.Contribution.Xls {
    /// <summary>
    /// How an <see cref="ExcelWrapper"/> gets its workbook and what it does with it on dispose.
    /// </summary>
    [Flags]
    public enum ExcelFileOpenMode {
        /// <summary>
        /// Workbook of a running Excel: leave workbook and application as they are.
        /// </summary>
        None = 0,

        /// <summary>
        /// Open the file in a new Excel, if no running Excel has it open.
        /// </summary>
        Open = 1,

        /// <summary>
        /// Show the Excel that opens the file.
        /// </summary>
        Visible = 2,

        /// <summary>
        /// Close the workbook (without saving) on dispose.
        /// </summary>
        CloseWorkbookOnDispose = 4,

        /// <summary>
        /// Quit the Excel application on dispose.
        /// </summary>
        CloseApplicationOnDispose = 8
    }
}
