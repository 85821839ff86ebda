/*
 * Start failures are read from SuddenDeath rather than thrown, so the run goes on to the ribbon
 * either way. The callback's return value, the workbook's names and the selection's validation
 * formula are printed at the end, then the add-in shuts down.
 */
using System;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using Microsoft.VisualStudio.Tools.Applications.Runtime;
using Pridania.Miriro.Xls;
using Pridania.Miriro.Xls.Base.UI;

// Does Excel's part: starts the add-in on a stand-in Excel with a filled workbook, loads its ribbon,
// runs the ribbon id given on the command line and prints what changed.
internal static class Program
{
    private static int Main(string[] args)
    {
        // The first argument picks the control id, defaulting to createNames; a second argument
        // names the Ribbon method to call, defaulting to OnAction.
        string id = args.Length > 0 ? args[0] : "createNames";
        var excel = new Application();
        var sheet = (Worksheet)excel.Workbooks.Add().Worksheets[1];
        // A header row and three data rows, written 1-based into A1:C4.
        object[,] rows = { { "Region", "Product", "Sales" }, { "North", "Tea", 120 }, { "South", "Coffee", 80 }, { "West", "Tea", 95 } };
        for (int r = 0; r < 4; r++)
            for (int c = 0; c < 3; c++)
                sheet.Cells[r + 1, c + 1].Value = rows[r, c];
        // The filter and the B2:B4 selection give ribbon commands a filtered table and a selected
        // column range to work on.
        sheet.Range["A1:C4"].AutoFilter();
        sheet.Range["B2:B4"].Select();

        var addIn = new ThisAddIn(new Microsoft.Office.Tools.Excel.ApplicationFactory(), new HostServices(excel));
        IEntryPoint entryPoint = addIn;
        // Same order as VSTO uses; FinishInitialization raises Startup, which runs
        // InitializeAddin.
        entryPoint.Initialize();
        entryPoint.InitializeDataBindings();
        entryPoint.FinishInitialization();
        Console.WriteLine(addIn.SuddenDeath == null ? "Started." : "Start stopped: " + addIn.SuddenDeath.GetBaseException().Message);

        var ribbon = (Ribbon)entryPoint.CreateRibbonExtensibilityObject();
        Console.WriteLine("Ribbon: " + ribbon.GetCustomUI("Microsoft.Excel.Workbook").Length + " characters of XML.");
        ribbon.Ribbon_Load(new HostRibbonUI());

        var control = new HostRibbonControl(id);
        // GetMethod sees only public methods and returns null for an unknown name, and then Invoke
        // throws; the method must take a single control argument.
        var action = typeof(Ribbon).GetMethod(args.Length > 1 ? args[1] : "OnAction");
        Console.WriteLine(id + ": " + action.Invoke(ribbon, new object[] { control }));

        var workbook = excel.ActiveWorkbook;
        foreach (Name name in workbook.Names)
            Console.WriteLine("Name " + name.Name + " = " + name.RefersTo);
        Console.WriteLine("Selection validation: " + ((Range)sheet.Selection).Validation.Formula1);
        entryPoint.OnShutdown();
        return 0;
    }

    private sealed class HostServices : IServiceProvider
    {
        private readonly Application _excel;

        public HostServices(Application excel)
        {
            _excel = excel;
        }

        /// <summary>
        /// Only Application is served, and every other request gets null.
        /// </summary>
        public object GetService(Type serviceType) => serviceType == typeof(Application) ? _excel : null;
    }

    private sealed class HostRibbonUI : IRibbonUI
    {
        /// <summary>
        /// Invalidations are printed so the run shows which controls the add-in refreshed.
        /// </summary>
        public void Invalidate() => Console.WriteLine("Ribbon invalidated.");

        public void InvalidateControl(string ControlID) => Console.WriteLine("Control invalidated: " + ControlID);

        public void ActivateTab(string ControlID)
        {
        }
    }

    private sealed class HostRibbonControl : IRibbonControl
    {
        public HostRibbonControl(string id)
        {
            Id = id;
        }

        public string Id { get; }

        /// <summary>
        /// The context is null and the tag empty, so handlers see only the id.
        /// </summary>
        public object Context => null;

        public string Tag => string.Empty;
    }
}
