// Stand-in for the Excel enumerations (Microsoft.Office.Interop.Excel): XlReferenceStyle, with the values Office gives its members.
namespace Microsoft.Office.Interop.Excel
{
    public enum XlReferenceStyle
    {
        xlA1 = 1
    }
}
