// Stand-in for the Excel enumerations (Microsoft.Office.Interop.Excel): XlFormatConditionOperator, with the values Office gives its members.
namespace Microsoft.Office.Interop.Excel
{
    public enum XlFormatConditionOperator
    {
        xlBetween = 1
    }
}
