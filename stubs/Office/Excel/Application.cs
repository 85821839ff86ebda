// Stand-in for the Excel object model (Microsoft.Office.Interop.Excel): holds in memory what the add-in sets and reads back.
namespace Microsoft.Office.Interop.Excel
{
    public class Application
    {
        public Application()
        {
            Workbooks = new Workbooks(this);
            ActiveWindow = new Window();
            WorksheetFunction = new WorksheetFunction();
        }

        public Workbooks Workbooks { get; }

        public Window ActiveWindow { get; }

        public Workbook ActiveWorkbook => Workbooks.Count > 0 ? Workbooks[Workbooks.Count] : null;

        public WorksheetFunction WorksheetFunction { get; }

        public bool Visible { get; set; }

        public bool DisplayAlerts { get; set; } = true;

        public bool ScreenUpdating { get; set; } = true;

        public int Hwnd => ActiveWindow.Hwnd;

        public string Name { get; } = "Microsoft Excel";

        public void Quit()
        {
            while (Workbooks.Count > 0)
            {
                Workbooks[1].Close(false);
            }
        }
    }
}
