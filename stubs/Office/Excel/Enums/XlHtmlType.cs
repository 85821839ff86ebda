// Stand-in for the Excel enumerations (Microsoft.Office.Interop.Excel): XlHtmlType, with the values Office gives its members.
namespace Microsoft.Office.Interop.Excel
{
    public enum XlHtmlType
    {
        xlHtmlStatic = 0
    }
}
