namespace Pridania.Miriro.Common.Contribution.Xls {
    /// <summary>
    /// Which data of a worksheet is read: the autofilter range or a table.
    /// </summary>
    public enum XlsWorksheetMixTarget {
        AutoFilter,
        Table
    }
}
