using System;
using System.Runtime.InteropServices;
using Pridania.Miriro.Common.Utils;
using Microsoft.Office.Interop.Excel;

namespace Pridania.Miriro.Common.Contribution.Xls {
    /// <summary>
    /// A table (list object) of a worksheet, or an entry without a table (e.g. "autofilter") that the user can pick.
    /// </summary>
    public class XlsTable : IDisposable {
        /// <summary>
        /// Entry without a table, shown with the given text.
        /// </summary>
        public XlsTable(string name) {
            Name = name;
        }

        /// <summary>
        /// The given table of a worksheet.
        /// </summary>
        public XlsTable(ListObject listObject) {
            ListObject = listObject ?? throw new ArgumentNullException(nameof(listObject));
            Name = Execute.Call(() => listObject.Name, string.Empty, Execute.CatchMode.CatchDoNothing);
        }

        /// <summary>
        /// Name of the table.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// The table, null for an entry without a table.
        /// </summary>
        public ListObject ListObject { get; private set; }

        public override string ToString() {
            return Name ?? string.Empty;
        }

        public void Dispose() {
            if (ListObject != null && Marshal.IsComObject(ListObject)) {
                Marshal.ReleaseComObject(ListObject);
            }
            ListObject = null;
        }
    }
}
