// Stand-in for the Excel object model (Microsoft.Office.Interop.Excel): holds in memory what the add-in sets and reads back.
namespace Microsoft.Office.Interop.Excel
{
    public class Window
    {
        public XlWindowState WindowState { get; set; } = XlWindowState.xlNormal;

        public int Hwnd { get; set; }

        public string Caption { get; set; } = string.Empty;
    }
}
