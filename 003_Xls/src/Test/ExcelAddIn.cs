/*
 * Loads the add-in once into a new Excel application holding one blank workbook, calling it in the
 * way the Office host does, and keeps the application, add-in and ribbon in static properties for
 * the tests. Tests then build their data with Sheet and can pass a Control to ribbon callbacks.
 */
using System;
using System.IO;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using Microsoft.VisualStudio.Tools.Applications.Runtime;
using NUnit.Framework;
using Pridania.Miriro.Xls.Base.UI;

namespace Pridania.Miriro.Xls.Test
{
    /// <summary>
    /// Starts the add-in once, as Excel does, on a stand-in Excel with a fresh user profile (the first-run trial).
    /// </summary>
    [SetUpFixture]
    public class ExcelAddIn
    {
        public static Application Excel { get; private set; }

        public static ThisAddIn AddIn { get; private set; }

        public static Ribbon Ribbon { get; private set; }

        [OneTimeSetUp]
        public void Start()
        {
            // A new GUID-named temp folder becomes the configuration home, so each run gets a
            // configuration folder of its own that is empty at the start.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName);
            Excel = new Application();
            Excel.Workbooks.Add();
            AddIn = new ThisAddIn(new Microsoft.Office.Tools.Excel.ApplicationFactory(), new Services(Excel));
            IEntryPoint entryPoint = AddIn;
            // These three calls run in this fixed order, and the ribbon object is requested only
            // after all of them.
            entryPoint.Initialize();
            entryPoint.InitializeDataBindings();
            entryPoint.FinishInitialization();
            Ribbon = (Ribbon)entryPoint.CreateRibbonExtensibilityObject();
        }

        /// <summary>
        /// A new sheet holding the rows, with the AutoFilter on its first row.
        /// </summary>
        public static Worksheet Sheet(params object[][] rows)
        {
            var sheet = (Worksheet)Excel.ActiveWorkbook.Worksheets.Add();
            for (int r = 0; r < rows.Length; r++)
                for (int c = 0; c < rows[r].Length; c++)
                    sheet.Cells[r + 1, c + 1].Value = rows[r][c];
            // The filter covers A1 to the last row and the width of the first row, so two rows of
            // two cells give A1:B2. With no rows no AutoFilter is set, and the sheet has no header
            // row.
            if (rows.Length > 0)
                sheet.Range[sheet.Cells[1, 1], sheet.Cells[rows.Length, rows[0].Length]].AutoFilter();
            sheet.Activate();
            return sheet;
        }

        /// <summary>
        /// Context is always null and Tag is empty, so Id is the only thing a callback can tell
        /// apart.
        /// </summary>
        internal sealed class Control : IRibbonControl
        {
            public Control(string id)
            {
                Id = id;
            }

            public string Id { get; }

            public object Context => null;

            public string Tag => string.Empty;
        }

        private sealed class Services : IServiceProvider
        {
            private readonly Application _excel;

            public Services(Application excel)
            {
                _excel = excel;
            }

            public object GetService(Type serviceType) => serviceType == typeof(Application) ? _excel : null;
        }
    }
}
