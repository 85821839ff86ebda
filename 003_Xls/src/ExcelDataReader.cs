/*
 * Reads worksheet or table data for template rendering and pairs it with an XML schema string that
 * records where the data came from. ReadActiveSheet gets the active sheet from the factory's
 * Excel.Application. ReadSheet then picks row indices by filter, by selection or all rows below
 * the headline, each capped at maxCount, and passes sheet, headline and rows to DataReaderAdapter.
 * ReadListObject does the same for a table object. The schema is built only when the workbook's
 * full local name is non-blank and passes ContainsInvalidCharacters; otherwise an empty string
 * goes with the data.
 */
using System.Linq;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Contribution.Xls;
using Pridania.Miriro.Common.Exceptions;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Extensions.Xls;
using Pridania.Miriro.Xls.Components.TemplateTooling.Model;
using Excel = Microsoft.Office.Interop.Excel;
using System.Xml.Linq;
using System.Xml;

internal sealed class ExcelDataReader
{
    /// <summary>
    /// GetValueOrDefault turns a null row into 0. The result is therefore false for null and for
    /// any row at or below zero, and also false whenever the context reports no AutoFilter.
    /// </summary>
    internal bool HasHeadlineRow()
    {
        var context = PridaniaFactory.GetInstance<ExcelSheetContext>();
        if (ActiveSheetExtensions.IsAutoFilterOn(context))
        {
            int? autoFilterRow = ActiveSheetExtensions.GetAutoFilterRow(context);
            return autoFilterRow.GetValueOrDefault() > 0 &&
                autoFilterRow.HasValue;
        }
        return false;
    }

    /// <summary>
    /// Uses the first row of the AutoFilter range when filtering is on; for example, a filter
    /// starting at A3 gives 3. Otherwise it falls back to GuessHeadline.
    /// </summary>
    internal int GetHeadlineRow(Excel.Worksheet sheet)
    {
        int result = 0;
        if (sheet.AutoFilterMode)
            return sheet.AutoFilter.Range.Row;
        result = sheet.GuessHeadline();

        return result;
    }

    /// <summary>
    /// The schema elements are written in a fixed order. The data type is the literal 3, not a
    /// DataType member. The start index is 1 and the end index is the row count of the whole table
    /// range. For example, a table with a header and 10 data rows gives 1 to 11.
    /// </summary>
    internal DataResult ReadListObject(
        Excel.ListObject obj,
        IndicesType type)
    {
        var range = obj.Range;

        XElement schema = null;

        var worksheet = obj.Parent.To<Excel.Worksheet>();
        var fullName = worksheet.Parent.To<Excel.Workbook>().FullLocalName();
        // Names pass through XmlConvert.EncodeName so that characters not allowed in XML names are
        // escaped, for example a space becomes _x0020_.
        if (!string.IsNullOrWhiteSpace(fullName) && !fullName.ContainsInvalidCharacters())
        {
            schema = new XElement(PridaniaXlsResourceTemplateTooling.XmlFileSchemaTagName);
            schema.Add(new XElement(
                    PridaniaXlsResourceTemplateTooling.XmlFileSchemaTagNameLocalTablename,
                    XmlConvert.EncodeName(worksheet.Parent.To<Excel.Workbook>().Name)));
            schema.Add(new XElement(
                    PridaniaXlsResourceTemplateTooling.XmlFileSchemaTagNameTablename,
                    XmlConvert.EncodeName(fullName)));
            schema.Add(new XElement(
                    PridaniaXlsResourceTemplateTooling.XmlFileSchemaTagNameSheetName,
                    XmlConvert.EncodeName(worksheet.Name)));
            schema.Add(new XElement(
                    PridaniaXlsResourceTemplateTooling.XmlFileSchemaTagNameDataType,
                    3));
            schema.Add(new XElement(
                    PridaniaXlsResourceTemplateTooling.XmlFileSchemaTagNameIndicesType,
                    (int)type));
            schema.Add(new XElement(
                    PridaniaXlsResourceTemplateTooling.XmlFileSchemaTagNameHeadline,
                    this.GetHeadlineRow(worksheet)));
            schema.Add(new XElement(
                    PridaniaXlsResourceTemplateTooling.XmlFileSchemaTagNameWorksheetStartIndex,
                    1));
            schema.Add(new XElement(
                    PridaniaXlsResourceTemplateTooling.XmlFileSchemaTagNameWorksheetEndIndex,
                    range.Rows.Count));
            schema.Add(new XElement(
                    PridaniaXlsResourceTemplateTooling.XmlFileSchemaTagNameListObjectName,
                    obj.Name));
            schema.Add(new XElement(
                    PridaniaXlsResourceTemplateTooling.XmlFileSchemaTagNameListObjectDisplayName,
                    obj.DisplayName));
        }
        return new DataResult(new DataReaderAdapter().ReadListObjectData(obj), schema != null ? schema.ToString() : string.Empty);
    }

    /// <summary>
    /// Reads TableRange1 and then returns null, so a caller receives neither data nor a schema.
    /// </summary>
    internal DataResult ReadPivotTable(
        Excel.PivotTable obj,
        IndicesType type)
    {
        _ = obj.TableRange1;
        return null;
    }

    internal DataResult ReadActiveSheet(IndicesType mode, int maxCount)
    {
        var sheet = PridaniaFactory.GetInstance<Excel.Application>().ActiveSheet.CastObj<Excel.Worksheet>();

        return this.ReadSheet(sheet, mode, maxCount);
    }

    private DataResult ReadSheet(
        Excel.Worksheet sheet,
        IndicesType type,
        int maxCount)
    {
        var dataType = DataType.ByGivenIndices;
        XElement schema = null;
        int[] rows = null;
        var headline = GetHeadlineRow(sheet);
        // The chosen IndicesType sets both the row source and the DataType written into the
        // schema. Only BySelection records BySelectedIndices.
        switch (type)
        {
            case IndicesType.ByFilter:
                dataType = DataType.ByGivenIndices;
                rows = GetFilteredRows(sheet, maxCount);
                break;
            case IndicesType.BySelection:
                dataType = DataType.BySelectedIndices;
                rows = GetSelectedRows(sheet, maxCount);
                // A selection that lies entirely at or above the headline is rejected. For
                // example, with headline 1 and only row 1 selected, the maximum is 1, which is not
                // greater than 1, so the method throws. If every selected row is hidden, the array
                // is empty and Max throws InvalidOperationException first.
                if (rows.Max() <= headline)
                    throw new PridaniaException("Die Selektion liegt im Bereich der Kopfzeile. Bitte wählen Sie eine Selektion im Datenbereich oder geben Sie einen erweiterten Kopfzeilenbereich im Vorlagenwerkzeug vor!");
                break;
            case IndicesType.Complete:
                dataType = DataType.ByGivenIndices;
                rows = GetAllRows(sheet, maxCount);
                break;
            // Any other IndicesType value throws ArgumentOutOfRangeException before any schema is
            // built.
            default:
                throw new System.ArgumentOutOfRangeException(nameof(type));
        }

        var fullName = sheet.Parent.To<Excel.Workbook>().FullLocalName();
        if (!string.IsNullOrWhiteSpace(fullName) && !fullName.ContainsInvalidCharacters())
        {
            schema = new XElement(PridaniaXlsResourceTemplateTooling.XmlFileSchemaTagName);
            schema.Add(new XElement(
                    PridaniaXlsResourceTemplateTooling.XmlFileSchemaTagNameLocalTablename,
                    XmlConvert.EncodeName(sheet.Parent.To<Excel.Workbook>().Name)));
            schema.Add(new XElement(
                    PridaniaXlsResourceTemplateTooling.XmlFileSchemaTagNameTablename,
                    XmlConvert.EncodeName(fullName)));
            schema.Add(new XElement(
                    PridaniaXlsResourceTemplateTooling.XmlFileSchemaTagNameSheetName,
                    XmlConvert.EncodeName(sheet.Name)));
            schema.Add(new XElement(
                    PridaniaXlsResourceTemplateTooling.XmlFileSchemaTagNameDataType,
                    (int)dataType));
            schema.Add(new XElement(
                    PridaniaXlsResourceTemplateTooling.XmlFileSchemaTagNameIndicesType,
                    (int)type));
            schema.Add(new XElement(
                    PridaniaXlsResourceTemplateTooling.XmlFileSchemaTagNameHeadline,
                    headline));
            // Start and end come from the first and last picked rows. With no rows, both fall back
            // to headline + 1; for example, headline 2 gives 3 to 3.
            schema.Add(new XElement(
                    PridaniaXlsResourceTemplateTooling.XmlFileSchemaTagNameWorksheetStartIndex,
                    rows.Length > 0 ? rows[0] : headline + 1));
            schema.Add(new XElement(
                    PridaniaXlsResourceTemplateTooling.XmlFileSchemaTagNameWorksheetEndIndex,
                    rows.Length > 0 ? rows[rows.Length - 1] : headline + 1));
            // A sheet read has no table, so the list object name is written empty and no display
            // name element is added.
            schema.Add(new XElement(
                    PridaniaXlsResourceTemplateTooling.XmlFileSchemaTagNameListObjectName,
                    string.Empty));
        }

        return new DataResult(
            new DataReaderAdapter().ReadSheetData(sheet, headline, rows)
            ,schema != null ? schema.ToString() : string.Empty);
    }

    /// <summary>
    /// Walks from the row below the headline to the last-cell row, which is re-read on each pass.
    /// It keeps rows that are visible and have at least one non-empty cell by CountA. For example,
    /// headline 1, row 3 hidden and row 5 blank give [2, 4].
    /// </summary>
    private int[] GetFilteredRows(
        Excel.Worksheet sheet, int maxCount)
    {
        var headline = this.GetHeadlineRow(sheet);

        var rows = new System.Collections.Generic.List<int>();
        for (int row = headline + 1;
            row <= sheet.Cells.SpecialCells(Excel.XlCellType.xlCellTypeLastCell).Row;
            row++)
        {
            if (!sheet.Rows[row].To<Excel.Range>().Hidden.To<bool>())
            {
                var count = sheet.Application.WorksheetFunction.CountA(sheet.Rows[row]);
                if (count > 0)
                {
                    rows.Add(row);
                }
            }

            if (rows.Count == maxCount)
                break;
        }

        return rows.ToArray();
    }

    /// <summary>
    /// Keeps each visible selected row once, in the order selection.Rows yields them. Unlike the
    /// other row pickers, it does not check for blank rows.
    /// </summary>
    private int[] GetSelectedRows(
        Excel.Worksheet sheet, int maxCount)
    {
        var selection = (Excel.Range)sheet.Application.Selection;

        var rows = new System.Collections.Generic.List<int>();
        foreach (Excel.Range selectedRow in selection.Rows)
        {
            if (!rows.Contains(selectedRow.Row) && !sheet.Rows[selectedRow.Row].To<Excel.Range>().Hidden.To<bool>()) rows.Add(selectedRow.Row);

            if (rows.Count == maxCount) break;
        }

        return rows.ToArray();
    }

    /// <summary>
    /// Returns an empty array when the headline is 0. Hidden rows are not skipped here; only rows
    /// that are blank by CountA are dropped.
    /// </summary>
    private int[] GetAllRows(
        Excel.Worksheet sheet, int maxCount)
    {
        var headline = GetHeadlineRow(sheet);
        var rows = new System.Collections.Generic.List<int>();
        if (headline > 0)
        {
            for (int row = headline + 1; row <= GetLastUsedRow(sheet); row++)
            {
                var count = sheet.Application.WorksheetFunction.CountA(sheet.Rows[row]);
                if (count > 0) rows.Add(row);

                if (rows.Count == maxCount) break;
            }
        }

        return rows.ToArray();
    }

    /// <summary>
    /// Starts at the last-cell row and moves down while the next row is hidden. For example, a last
    /// cell in row 20 with rows 21 and 22 hidden returns 22.
    /// </summary>
    private int GetLastUsedRow(Excel.Worksheet sheet)
    {
        var lastRow = sheet.Cells.SpecialCells(Excel.XlCellType.xlCellTypeLastCell).Row;
        if ((bool)((Excel.Range)sheet.Rows[lastRow + 1]).Hidden)
        {
            for (; (bool)((Excel.Range)sheet.Rows[lastRow + 1]).Hidden; lastRow++) /* NOOP */;
        }

        return lastRow;
    }
}
