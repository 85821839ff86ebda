// Stand-in for the Excel enumerations (Microsoft.Office.Interop.Excel): XlDVAlertStyle, with the values Office gives its members.
namespace Microsoft.Office.Interop.Excel
{
    public enum XlDVAlertStyle
    {
        xlValidAlertStop = 1
    }
}
