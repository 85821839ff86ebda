// Stand-in for the Excel enumerations (Microsoft.Office.Interop.Excel): XlDVType, with the values Office gives its members.
namespace Microsoft.Office.Interop.Excel
{
    public enum XlDVType
    {
        xlValidateInputOnly = 0,
        xlValidateList = 3
    }
}
