// Stand-in for the Excel object model (Microsoft.Office.Interop.Excel): holds in memory what the add-in sets and reads back.
namespace Microsoft.Office.Interop.Excel
{
    public class Application
    {
        private Workbook _activeWorkbook;

        public Application()
        {
            Workbooks = new Workbooks(this);
            ActiveWindow = new Window();
            WorksheetFunction = new WorksheetFunction();
        }

        public event AppEvents_WorkbookActivateEventHandler WorkbookActivate;

        public event AppEvents_WorkbookDeactivateEventHandler WorkbookDeactivate;

        public event AppEvents_SheetSelectionChangeEventHandler SheetSelectionChange;

        public Workbooks Workbooks { get; }

        public Window ActiveWindow { get; }

        public Workbook ActiveWorkbook => _activeWorkbook;

        public object ActiveSheet => ActiveWorkbook?.ActiveSheet;

        // The selected cells of the active sheet; the interop hands it out untyped.
        public dynamic Selection => (ActiveSheet as Worksheet)?.Selection;

        public Range ActiveCell => (ActiveSheet as Worksheet)?.Selection?.Cells[1];

        // Indexed like the interop's Range[Cell1, Cell2], on the active sheet.
        public Range Range => ((Worksheet)ActiveSheet).Range;

        public WorksheetFunction WorksheetFunction { get; }

        public XlCutCopyMode CutCopyMode { get; set; }

        public bool Visible { get; set; }

        public bool DisplayAlerts { get; set; } = true;

        public bool ScreenUpdating { get; set; } = true;

        public int Hwnd => ActiveWindow.Hwnd;

        public string Name { get; } = "Microsoft Excel";

        /// <summary>
        /// A fixed, settable default here; Excel reports its installed version through a read-only
        /// property.
        /// </summary>
        public string Version { get; set; } = "16.0";

        // What Range.Copy put on the clipboard.
        internal Range Clipboard { get; set; }

        public void Quit()
        {
            while (Workbooks.Count > 0)
            {
                Workbooks[1].Close(false);
            }
        }

        internal void Activate(Workbook workbook)
        {
            if (_activeWorkbook == workbook)
            {
                return;
            }
            if (_activeWorkbook != null)
            {
                WorkbookDeactivate?.Invoke(_activeWorkbook);
            }
            _activeWorkbook = workbook;
            if (workbook != null)
            {
                WorkbookActivate?.Invoke(workbook);
            }
        }

        internal void OnSelectionChange(Worksheet sheet, Range target)
        {
            SheetSelectionChange?.Invoke(sheet, target);
        }
    }
}
