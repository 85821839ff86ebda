/*
 * Tag names written on the shapes the add-ins create, so that later code can find those shapes and
 * tell them apart by tag. Each value is the name of the tag. Changing one would stop tags already
 * stored in presentations from matching.
 */
namespace Pridania.Miriro.Common.Model
{
    /// <summary>
    /// Names and values of the tags that mark the shapes the add-ins create.
    /// </summary>
    public static class PridaniaPptElementTags
    {
        public const string Element = "PridaniaElement";
        public const string ID = "PridaniaID";
        public const string SmartSticker = "PridaniaSmartSticker";
        public const string SmartStickerScale = "PridaniaSmartStickerScale";
        /// <summary>
        /// The Grid tags mark the parts of one grid: the bounding shape, cells, cell contents and
        /// their groups, columns, separators and summary.
        /// </summary>
        public const string GridID = "PridaniaGridID";
        public const string GridBounding = "PridaniaGridBounding";
        public const string GridCell = "PridaniaGridCell";
        public const string GridCellContent = "PridaniaGridCellContent";
        public const string GridCellContent1 = "PridaniaGridCellContent1";
        public const string GridCellContent2 = "PridaniaGridCellContent2";
        public const string GridCellContentGroup = "PridaniaGridCellContentGroup";
        public const string GridColumn = "PridaniaGridColumn";
        public const string GridSeperator = "PridaniaGridSeperator";
        /// <summary>
        /// The tag names are matched by their exact text, spelling included, so they must stay as
        /// they are.
        /// </summary>
        public const string GridFinalSeperator = "PridaniaGridFinalSeperator";
        public const string GridSummary = "PridaniaGridSummary";
        public const string GridSummaryBoundingCell = "PridaniaGridSummaryBoundingCell";
        public const string GridSummarySeperator = "PridaniaGridSummarySeperator";
        public const string CleverClusterColSpan = "PridaniaCleverClusterColSpan";
        public const string CleverClusterRowSpan = "PridaniaCleverClusterRowSpan";
        public const string Fill = "PridaniaFill";
    }
}
