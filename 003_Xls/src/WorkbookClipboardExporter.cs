/*
 * Logs the use, saves a copy of the active workbook to the temp folder, and puts that copy on the
 * clipboard as a file-drop list.
 */
using System.Collections.Specialized;
using System.IO;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Analytics;
using Pridania.Miriro.Common.Extensions;
using Excel = Microsoft.Office.Interop.Excel;

/// <summary>
/// Copies the active workbook to the clipboard as a file.
/// </summary>
internal sealed class WorkbookClipboardExporter
{
    internal static void CopyActiveWorkbookToClipboard()
    {
        PridaniaFactory.GetInstance<AnalyticsService>().Log("Use", "Excel - Copy file");
        var wb = PridaniaFactory.GetInstance<Excel.Application>().ActiveWorkbook;
        // A workbook that was never saved has Name equal to FullName and no extension. For
        // example, Book1 is copied to the temp folder as Book1.xlsx.
        var fileSufix = wb.Name == wb.FullName ? ".xlsx" : "";
        wb.SaveCopyAs(Path.GetTempPath() + wb.Name + fileSufix);

        StringCollection filesToCopy = new StringCollection()
            {StringExtensions.ConvertHTMLFileName(Path.GetTempPath() + wb.Name + fileSufix)};

        System.Windows.Forms.Clipboard.SetFileDropList(filesToCopy);
        filesToCopy.Clear();
    }
}
