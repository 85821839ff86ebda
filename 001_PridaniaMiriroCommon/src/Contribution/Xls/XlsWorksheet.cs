using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Excel;

namespace Pridania.Miriro.Common.Contribution.Xls {
    /// <summary>
    /// A worksheet as a data source: its kind, its headline row and its tables, and which of them the user picked.
    /// </summary>
    public class XlsWorksheet : IDisposable {
        public XlsWorksheet(string name, XlsWorksheetType type, Worksheet worksheet, int headlineRow, XlsTable[] tableNames) {
            Name = name;
            Type = type;
            Worksheet = worksheet;
            HeadlineRow = headlineRow;
            TableNames = tableNames ?? new XlsTable[0];
            TableName = TableNames.FirstOrDefault();
            Target = type == XlsWorksheetType.Tables ? XlsWorksheetMixTarget.Table : XlsWorksheetMixTarget.AutoFilter;
        }

        /// <summary>
        /// Name of the worksheet.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Kind of data on the worksheet.
        /// </summary>
        public XlsWorksheetType Type { get; }

        /// <summary>
        /// The worksheet.
        /// </summary>
        public Worksheet Worksheet { get; private set; }

        /// <summary>
        /// Row with the column headers (1-based), 0 if none was found.
        /// </summary>
        public int HeadlineRow { get; set; }

        /// <summary>
        /// Tables of the worksheet.
        /// </summary>
        public IEnumerable<XlsTable> TableNames { get; }

        /// <summary>
        /// The table picked from <see cref="TableNames"/>.
        /// </summary>
        public XlsTable TableName { get; set; }

        /// <summary>
        /// What is read: the autofilter/cell range or <see cref="TableName"/>.
        /// </summary>
        public XlsWorksheetMixTarget Target { get; set; }

        /// <summary>
        /// True if the worksheet, as picked, has data that can be read.
        /// </summary>
        public bool IsValid() {
            switch (Type) {
                case XlsWorksheetType.Tables:
                    return TableName?.ListObject != null;
                case XlsWorksheetType.Mixed:
                    return Target == XlsWorksheetMixTarget.Table ? TableName?.ListObject != null : HeadlineRow > 0;
                default:
                    return HeadlineRow > 0;
            }
        }

        public override string ToString() {
            return Name ?? string.Empty;
        }

        public void Dispose() {
            foreach (var table in TableNames) {
                table.Dispose();
            }
            if (Worksheet != null && Marshal.IsComObject(Worksheet)) {
                Marshal.ReleaseComObject(Worksheet);
            }
            Worksheet = null;
        }
    }
}
