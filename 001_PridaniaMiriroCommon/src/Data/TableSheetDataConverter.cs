/*
 * Reads the data of a worksheet into a DataResult. When the worksheet targets a table and a
 * ListObject is found, the table is read through its header row. Otherwise the rows below the
 * configured headline row that are not hidden are read. In both cases the headline and the first
 * and last data row are packed, with the workbook and sheet names, into an XML origin string
 * returned alongside the data. Convert raises ProgressOccured once, before reading.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
using Microsoft.Office.Interop.Excel;
using Pridania.Miriro.Common.Contracts;
using Pridania.Miriro.Common.Contribution.Xls;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Extensions.Xls;

namespace Pridania.Miriro.Common.Data
{
    /// <summary>
    /// Reads the data of a worksheet the user picked: the picked table, or the visible rows below the headline,
    /// with the origin that lets <see cref="Contribution.Receivers.PridaniaDataSourceExcelReceiver"/> read it again.
    /// </summary>
    public class TableSheetDataConverter : IProgressCallbackSubscriber
    {
        private readonly XlsWorksheet _worksheet;

        public TableSheetDataConverter(XlsWorksheet worksheet)
        {
            _worksheet = worksheet ?? throw new ArgumentNullException(nameof(worksheet));
        }

        public event Action<string> ProgressOccured;

        public DataResult Convert()
        {
            ProgressOccured?.Invoke("Reading " + _worksheet.Name + " ..");
            Worksheet sheet = _worksheet.Worksheet;
            // An AutoFilter target, or a Table target whose table cannot be resolved, falls
            // through to the sheet path below.
            ListObject list = _worksheet.Target == XlsWorksheetMixTarget.Table ? _worksheet.TableName?.ListObject : null;

            int headline;
            int[] rows;
            Contribution.Models.DataResult2 data;
            if (list != null)
            {
                headline = list.HeaderRowRange.Row;
                // The table range includes its header row, so the body runs from the row after it
                // to headline + Count - 1; for example, header row 5 with 11 rows gives {6, 15}.
                rows = new[] { headline + 1, headline + list.Range.Rows.Count - 1 };
                data = new DataReaderAdapter().ReadListObjectData(list);
            }
            else
            {
                headline = _worksheet.HeadlineRow;
                rows = VisibleRows(sheet, headline);
                data = new DataReaderAdapter().ReadSheetData(sheet, headline, rows);
            }

            return new DataResult(data, Origin(sheet, list, headline, rows));
        }

        /// <summary>
        /// Scans each row from below the headline down to the last used cell's row and keeps the
        /// ones that are not hidden; for example, headline 2, last row 6 and row 4 hidden gives {3,
        /// 5, 6}.
        /// </summary>
        private static int[] VisibleRows(Worksheet sheet, int headline)
        {
            var rows = new List<int>();
            int last = sheet.Cells.SpecialCells(XlCellType.xlCellTypeLastCell).Row;
            for (int row = headline + 1; row <= last; row++)
            {
                if (!sheet.Rows[row].To<Range>().Hidden.To<bool>())
                {
                    rows.Add(row);
                }
            }
            // When no visible row exists, {headline + 1} is returned, so Origin can always index
            // rows[0].
            return rows.Count > 0 ? rows.ToArray() : new[] { headline + 1 };
        }

        private static string Origin(Worksheet sheet, ListObject list, int headline, int[] rows)
        {
            var workbook = sheet.Parent.To<Workbook>();
            var fullName = workbook.FullLocalName();
            // Without a workbook path no origin is built, and the result is an empty string.
            if (string.IsNullOrWhiteSpace(fullName))
            {
                return string.Empty;
            }
            // Names pass through XmlConvert.EncodeName, so characters not allowed in XML names are
            // escaped; for example, a space becomes _x0020_. Only the first and last row are
            // stored, so for {3, 5, 6} the range 3..6 is recorded, including hidden row 4.
            var origin = new XElement(PridaniaXlsResourceTemplateTooling.XmlFileSchemaTagName,
                new XElement(PridaniaXlsResourceTemplateTooling.XmlFileSchemaTagNameLocalTablename, XmlConvert.EncodeName(workbook.Name)),
                new XElement(PridaniaXlsResourceTemplateTooling.XmlFileSchemaTagNameTablename, XmlConvert.EncodeName(fullName)),
                new XElement(PridaniaXlsResourceTemplateTooling.XmlFileSchemaTagNameSheetName, XmlConvert.EncodeName(sheet.Name)),
                new XElement(PridaniaXlsResourceTemplateTooling.XmlFileSchemaTagNameHeadline, headline),
                new XElement(PridaniaXlsResourceTemplateTooling.XmlFileSchemaTagNameWorksheetStartIndex, rows[0]),
                new XElement(PridaniaXlsResourceTemplateTooling.XmlFileSchemaTagNameWorksheetEndIndex, rows[rows.Length - 1]),
                new XElement(PridaniaXlsResourceTemplateTooling.XmlFileSchemaTagNameListObjectName, list?.Name ?? string.Empty));
            return origin.ToString();
        }
    }
}
