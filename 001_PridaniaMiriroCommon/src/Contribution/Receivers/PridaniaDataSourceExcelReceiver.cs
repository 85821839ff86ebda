/*
 * Rebuilds a table's data from its saved origin: reads the workbook, table, sheet and list object
 * names and the headline row from child elements, asks the Excel adapter for the worksheet, picks
 * table or autofilter range, and converts the sheet into a DataResult before the worksheet is
 * disposed.
 */
using System;
using System.Xml;
using System.Xml.Linq;
using Pridania.Miriro.Common.Contribution.Xls;
using Pridania.Miriro.Common.Data;

namespace Pridania.Miriro.Common.Contribution.Receivers
{
    /// <summary>
    /// Reads a table's data again from the Excel workbook, sheet and table its origin names.
    /// </summary>
    public class PridaniaDataSourceExcelReceiver
    {
        private readonly XElement _origin;

        public PridaniaDataSourceExcelReceiver(XElement origin)
        {
            _origin = origin ?? throw new ArgumentNullException(nameof(origin));
        }

        public DataResult Receive()
        {
            string listObjectName = Value(PridaniaXlsResourceTemplateTooling.XmlFileSchemaTagNameListObjectName);
            // A missing, non-numeric or non-positive headline becomes null in the call below.
            int.TryParse(Value(PridaniaXlsResourceTemplateTooling.XmlFileSchemaTagNameHeadline), out int headline);

            using (XlsWorksheet worksheet = new ExcelServiceAdapter().XlsWorksheet(
                Value(PridaniaXlsResourceTemplateTooling.XmlFileSchemaTagNameLocalTablename),
                Value(PridaniaXlsResourceTemplateTooling.XmlFileSchemaTagNameTablename),
                Value(PridaniaXlsResourceTemplateTooling.XmlFileSchemaTagNameSheetName),
                listObjectName,
                headline > 0 ? headline : (int?)null))
            {
                // An empty list object name means the data is read from the autofilter range
                // instead of a table.
                worksheet.Target = string.IsNullOrEmpty(listObjectName) ? XlsWorksheetMixTarget.AutoFilter : XlsWorksheetMixTarget.Table;
                return new TableSheetDataConverter(worksheet).Convert();
            }
        }

        private string Value(string name)
        {
            string value = _origin.Element(name)?.Value;
            // A missing element or empty text yields an empty string; otherwise XML name escapes
            // such as _x0020_ are decoded back to their characters.
            return string.IsNullOrEmpty(value) ? string.Empty : XmlConvert.DecodeName(value);
        }
    }
}
