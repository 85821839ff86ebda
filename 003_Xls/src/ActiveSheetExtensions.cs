using System.Collections.Generic;
using Microsoft.Office.Interop.Excel;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Contribution.Models;
using Pridania.Miriro.Common.Extensions.Xls;
using Pridania.Miriro.Common.Utils;

/// <summary>
/// Excel extensions.
/// </summary>
internal static class ActiveSheetExtensions
{
    /// <summary>
    /// Check is active cell is on excel table.
    /// </summary>
    /// <param name="handler">The current class instance.</param>
    /// <returns>Returns <c>true</c> if is active cell is on table, otherwise <c>false</c>.</returns>
    internal static bool HasListObject(this ExcelSheetContext handler)
    {
        // The handler argument is not used here; the ExcelSheetContext instance from
        // PridaniaFactory is queried instead.
        var result = false;
        if (PridaniaFactory.GetInstance<ExcelSheetContext>().HasActiveCell())
        {
            var activeCell = PridaniaFactory.GetInstance<ExcelSheetContext>().GetActiveCell();
            // The null-conditional still yields false if the active cell is gone by the time it is
            // read after HasActiveCell.
            result = activeCell?.ListObject != null;
        }

        return result;
    }

    /// <summary>
    /// Get active excel table.
    /// </summary>
    /// <param name="handler">Class instance on which this method is called.</param>
    /// <returns>Returns active excel table.</returns>
    internal static ListObject GetListObject(this ExcelSheetContext handler)
    {
        // There is no HasActiveCell check here, so a missing active cell gives null rather than an
        // exception.
        var activeCell = PridaniaFactory.GetInstance<ExcelSheetContext>().GetActiveCell();
        return activeCell?.ListObject;
    }

    /// <summary>
    /// Get range of pointed excel table.
    /// </summary>
    /// <param name="handler">The current class instance.</param>
    /// <returns>Range of actually pointed excel table.</returns>
    internal static Range GetListRange(this ExcelSheetContext handler)
    {
        var listObject = handler.GetListObject();
        return listObject?.Range;
    }

    /// <summary>
    /// Check is active cell is on pivot table.
    /// </summary>
    /// <param name="handler">Class instance on which this method is called.</param>
    /// <returns>Returns <c>true</c> if active cell is on pivot table, otherwise <c>false</c>.</returns>
    internal static bool HasPivotTable(this ExcelSheetContext handler)
    {
        var hasPivot = false;
        if (PridaniaFactory.GetInstance<ExcelSheetContext>().HasActiveCell())
        {
            var activeRange = PridaniaFactory.GetInstance<ExcelSheetContext>().GetActiveCell();
            // Excel throws when PivotTable is read on a cell outside any pivot table; the silent
            // catch leaves hasPivot false in that case.
            Execute.Call(() => hasPivot = activeRange?.PivotTable != null, Execute.CatchMode.Silent);
        }

        return hasPivot;
    }

    /// <summary>
    /// Check is any autofilter enabled on active sheet.
    /// </summary>
    /// <param name="handler">Class instance on which this method is called.</param>
    /// <returns>Return <c>true</c> if autofilter is enabled, otherwise, <c>false</c>.</returns>
    internal static bool IsAutoFilterOn(this ExcelSheetContext handler)
    {
        var isAutoFilterEnabled = false;
        var worksheet = PridaniaFactory.GetInstance<ExcelSheetContext>().GetActiveSheet();
        if (worksheet != null)
        {
            // A sheet that is not a worksheet (for example, a chart sheet) makes GetActiveSheet
            // return null, and the result stays false.
            isAutoFilterEnabled = worksheet.AutoFilterMode;
        }

        return isAutoFilterEnabled;
    }

    /// <summary>
    /// Get autofilter object.
    /// </summary>
    /// <param name="handler">Class instance on which this method is called.</param>
    /// <returns>Autofilter object.</returns>
    internal static AutoFilter GetAutoFilter(this ExcelSheetContext handler)
    {
        var worksheet = PridaniaFactory.GetInstance<ExcelSheetContext>().GetActiveSheet();
        return worksheet?.AutoFilter;
    }

    /// <summary>
    /// Get autofilter range.
    /// </summary>
    /// <param name="handler">Class instance on which this method is called.</param>
    /// <returns>Autofilter range instance.</returns>
    internal static Range GetAutoFilterRange(this ExcelSheetContext handler)
    {
        var autoFilter = handler.GetAutoFilter();
        return autoFilter?.Range;
    }

    /// <summary>
    /// Get the active autofilter range first row value.
    /// </summary>
    /// <param name="handler">Class instance on which this method is called.</param>
    /// <returns>Autofilter range first row value, or 0 when there is no autofilter.</returns>
    internal static int? GetAutoFilterRow(this ExcelSheetContext handler)
    {
        var autoFilterRange = handler.GetAutoFilterRange();
        // Returns 0, not null, when there is no autofilter. Excel rows start at 1, so 0 never
        // collides with a real row.
        return autoFilterRange != null ? autoFilterRange.Row : 0;
    }

    /// <summary>
    /// Check whether a headline row can be guessed on active worksheet.
    /// </summary>
    /// <param name="handler">Class instance on which this method is called.</param>
    /// <returns><c>true</c> if a headline row is found on active worksheet, otherwise <c>false</c>.</returns>
    internal static bool HasGuessedHeadline(this ExcelSheetContext handler)
    {
        // A guessed row of 0 or less means no headline was found.
        return PridaniaFactory.GetInstance<ExcelSheetContext>().GetActiveSheet().GuessHeadline() > 0;
    }

    /// <summary>
    /// Check if data headers can be found on active worksheet.
    /// </summary>
    /// <param name="handler">Class instance on which this method is called.</param>
    /// <returns><c>true</c> if any data header exists, otherwise <c>false</c>.</returns>
    internal static bool HasDataHeaders(this ExcelSheetContext handler)
    {
        // Builds the full header list only to test whether it is empty.
        return handler.GetDataHeaders().Length > 0;
    }

    /// <summary>
    /// Get data headers.
    /// </summary>
    /// <param name="handler">Class instance on which this method is called.</param>
    /// <returns>Collection of data headers.</returns>
    internal static DataHeader[] GetDataHeaders(this ExcelSheetContext handler)
    {
        var sheet = handler.GetActiveSheet();
        var result = new List<DataHeader>();

        // Header sources are tried in order: the table under the active cell, then the sheet
        // autofilter, then a guessed headline row.
        if (handler.HasListObject())
        {
            // Cells[1, c] is relative to the table range, so row 1 is the table's header row
            // wherever the table sits. Empty header cells are skipped.
            var tableRange = PridaniaFactory.GetInstance<ExcelSheetContext>().GetActiveCell().ListObject.Range;
            for (var c = 1; c <= tableRange.Columns.Count; c++)
            {
                if (tableRange.Cells[1, c].Value != null)
                {
                    result.Add(new DataHeader(tableRange.Cells[1, c]));
                }
            }
        }
        else
        {
            // add autofilter capabilities
            var afRow = sheet?.AutoFilterMode == true ? sheet.AutoFilter.Range.Row : -1;
            // -1 marks "no autofilter"; any real filter row is 1 or more.
            if (afRow > -1)
            {
                // Columns are scanned from A up to the column of the sheet's last used cell, not
                // just across the filter range. For example, a filter on C5:E20 on a sheet used up
                // to column H reads row 5, columns 1 to 8.
                for (var c = 1; c <= sheet.Cells.SpecialCells(XlCellType.xlCellTypeLastCell).Column; c++)
                {
                    if (sheet.Cells[afRow, c].Value != null)
                    {
                        result.Add(new DataHeader(sheet.Cells[afRow, c]));
                    }
                }
            }
            else
            {
                // guess the headline row
                var guess = sheet.GuessHeadline();
                // Uses the same column scan as the autofilter branch, on the guessed row.
                if (guess > 0)
                {
                    for (var c = 1; c <= sheet.Cells.SpecialCells(XlCellType.xlCellTypeLastCell).Column; c++)
                    {
                        if (sheet.Cells[guess, c].Value != null)
                        {
                            result.Add(new DataHeader(sheet.Cells[guess, c]));
                        }
                    }
                }
            }
        }

        return result.ToArray();
    }
}
