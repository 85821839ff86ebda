/*
 * Immutable cell coordinate that computes its A1 text once, from the column and row, when it is
 * built.
 */
namespace Pridania.Miriro.Common.Contribution.Xls
{
    public class ExcelCellReference
    {
        public ExcelCellReference(int absoluteColumn, int absoluteRow)
        {
            AbsoluteColumn = absoluteColumn;
            AbsoluteRow = absoluteRow;
            A1Notation = NumberExcelColumnConverter.ConvertToA1Notation(AbsoluteColumn, AbsoluteRow);
        }

        public int AbsoluteColumn { get; }

        public int AbsoluteRow { get; }

        public string A1Notation { get; }

        public bool IsValidReference
        {
            get
            {
                // 1048576 is the worksheet row limit; the column is checked only for being
                // non-zero.
                return AbsoluteColumn != 0 && AbsoluteRow > 0 && AbsoluteRow <= 1048576;
            }
        }
    } 
}
