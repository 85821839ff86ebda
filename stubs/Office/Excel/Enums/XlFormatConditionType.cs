// Stand-in for the Excel enumerations (Microsoft.Office.Interop.Excel): XlFormatConditionType, with the values Office gives its members.
namespace Microsoft.Office.Interop.Excel
{
    public enum XlFormatConditionType
    {
        xlCellValue = 1,
        xlExpression = 2,
        xlColorScale = 3,
        xlDatabar = 4,
        xlTop10 = 5,
        xlIconSets = 6,
        xlUniqueValues = 8,
        xlTextString = 9,
        xlBlanksCondition = 10,
        xlTimePeriod = 11,
        xlAboveAverageCondition = 12,
        xlNoBlanksCondition = 13,
        xlErrorsCondition = 16,
        xlNoErrorsCondition = 17
    }
}
