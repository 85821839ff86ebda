// Stand-in for the Excel enumerations (Microsoft.Office.Interop.Excel): XlFormatConditionOperator, with the values Office gives its members.
namespace Microsoft.Office.Interop.Excel
{
    public enum XlFormatConditionOperator
    {
        xlBetween = 1,
        xlNotBetween = 2,
        xlEqual = 3,
        xlNotEqual = 4,
        xlGreater = 5,
        xlLess = 6,
        xlGreaterEqual = 7,
        xlLessEqual = 8
    }
}
