// Stand-in for the Excel enumerations (Microsoft.Office.Interop.Excel): XlWindowState, with the values Office gives its members.
namespace Microsoft.Office.Interop.Excel
{
    public enum XlWindowState
    {
        xlMinimized = -4140,
        xlNormal = -4143
    }
}
