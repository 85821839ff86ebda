namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model
{
    /// <summary>
    /// A selected table shape, remembered by its kind and its column and row index, so that it can be selected again after a repaint.
    /// </summary>
    public class TableSelection
    {
        public enum TableSelectionType
        {
            TableAdorner,
            ColumnAdorner,
            CellAdorner,
            CellContentGroup,
            CellContent1,
            CellContent2,
            CellSeperator,
            SummaryAdorner,
            SummaryCellAdorner,
            SummarySeperator,
            FinalSeperator
        }

        public TableSelection(TableSelectionType type, int columnIndex, int rowIndex)
        {
            Type = type;
            ColumnIndex = columnIndex;
            RowIndex = rowIndex;
        }

        public TableSelectionType Type { get; private set; }

        public int ColumnIndex { get; private set; }

        public int RowIndex { get; private set; }
    }
}
