// Stand-in for the Excel object model (Microsoft.Office.Interop.Excel): holds in memory what the add-in sets and reads back.
using System;

namespace Microsoft.Office.Interop.Excel
{
    internal class NameItem : Name
    {
        private readonly Workbook _workbook;

        internal NameItem(Workbook workbook, string name, string refersTo, bool visible)
        {
            _workbook = workbook;
            NameLocal = name;
            RefersTo = refersTo;
            Visible = visible;
        }

        public object Parent => _workbook;

        public string Name
        {
            get { return NameLocal; }
            set { NameLocal = value; }
        }

        public string NameLocal { get; set; }

        public object RefersTo { get; set; }

        public string Value => Convert.ToString(RefersTo);

        public bool Visible { get; set; }

        // "=Sheet1!$A$1:$B$2" resolves to that range of that sheet.
        public Range RefersToRange
        {
            get
            {
                // With no '!', the text is looked up on the first worksheet; Excel's RefersToRange
                // throws instead for a name that refers to a constant rather than a range.
                string formula = Convert.ToString(RefersTo).TrimStart('=');
                int bang = formula.LastIndexOf('!');
                string sheetName = bang >= 0 ? formula.Substring(0, bang).Trim('\'') : ((Worksheet)_workbook.Worksheets[1]).Name;
                var sheet = (Worksheet)_workbook.Worksheets[sheetName];
                return sheet.Range[formula.Substring(bang + 1)];
            }
        }

        public void Delete()
        {
            _workbook.Names.Remove(this);
        }
    }
}
