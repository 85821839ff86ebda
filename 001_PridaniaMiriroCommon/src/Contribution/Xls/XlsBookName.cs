namespace Pridania.Miriro.Common.Contribution.Xls {
    /// <summary>
    /// An Excel workbook by its file name, as the user picks it.
    /// </summary>
    public class XlsBookName {
        public XlsBookName(string fullName, string name) {
            FullName = fullName;
            Name = name;
        }

        /// <summary>
        /// Full path (or url) of the workbook.
        /// </summary>
        public string FullName { get; }

        /// <summary>
        /// File name of the workbook, as Excel shows it.
        /// </summary>
        public string Name { get; }

        public override string ToString() {
            return Name ?? string.Empty;
        }
    }
}
