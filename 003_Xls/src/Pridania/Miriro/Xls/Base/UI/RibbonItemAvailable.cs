/*
 * Whether a ribbon item needs an open workbook or is always available.
 */
namespace Pridania.Miriro.Xls.Base.UI
{
    public enum RibbonItemAvailable
    {
        MustHaveWorkBook,
        Always
    }
}
