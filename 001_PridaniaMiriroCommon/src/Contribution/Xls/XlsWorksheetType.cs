namespace Pridania.Miriro.Common.Contribution.Xls {
    /// <summary>
    /// Kind of data that a worksheet holds.
    /// </summary>
    public enum XlsWorksheetType {
        /// <summary>
        /// Plain cells, the headline row is guessed or given.
        /// </summary>
        None,

        /// <summary>
        /// Cells with an active autofilter, the headline is the autofilter row.
        /// </summary>
        AutoFilter,

        /// <summary>
        /// One or more tables (list objects).
        /// </summary>
        Tables,

        /// <summary>
        /// Tables and an active autofilter.
        /// </summary>
        Mixed
    }
}
