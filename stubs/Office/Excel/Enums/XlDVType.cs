// Stand-in for the Excel enumerations (Microsoft.Office.Interop.Excel): XlDVType, with the values Office gives its members.
namespace Microsoft.Office.Interop.Excel
{
    public enum XlDVType
    {
        xlValidateInputOnly = 0,
        xlValidateWholeNumber = 1,
        xlValidateDecimal = 2,
        xlValidateList = 3,
        xlValidateDate = 4,
        xlValidateTime = 5,
        xlValidateTextLength = 6,
        xlValidateCustom = 7
    }
}
