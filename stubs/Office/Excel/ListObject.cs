// Stand-in for the Excel object model (Microsoft.Office.Interop.Excel): holds in memory what the add-in sets and reads back.
namespace Microsoft.Office.Interop.Excel
{
    public class ListObject
    {
        private readonly Worksheet _sheet;

        internal ListObject(Worksheet sheet, Range range, string name)
        {
            _sheet = sheet;
            Range = range;
            Name = name;
        }

        public object Parent => _sheet;

        public string Name { get; set; }

        public string DisplayName
        {
            get { return Name; }
            set { Name = value; }
        }

        public Range Range { get; }

        public bool ShowHeaders { get; set; } = true;

        public Range HeaderRowRange => ShowHeaders ? (Range)Range.Rows[1] : null;

        public Range DataBodyRange => Range.Worksheet.Range[Range.Cells[ShowHeaders ? 2 : 1, 1], Range.Cells[Range.Rows.Count, Range.Columns.Count]];

        public void Delete()
        {
            // Only drops the table from its sheet's list, so the cell values stay; Excel's Delete
            // also clears the table's cells.
            _sheet.ListObjects.Remove(this);
        }
    }
}
