// Stand-in for the Excel object model (Microsoft.Office.Interop.Excel): holds in memory what the add-in sets and reads back.
using System;

namespace Microsoft.Office.Interop.Excel
{
    public class Name
    {
        private readonly Workbook _workbook;

        internal Name(Workbook workbook, string name, string refersTo)
        {
            _workbook = workbook;
            NameLocal = name;
            RefersTo = refersTo;
        }

        public object Parent => _workbook;

        // C# does not allow a member called Name inside the class Name; Excel's NameLocal holds the same text.
        public string NameLocal { get; set; }

        public object RefersTo { get; set; }

        public string Value => Convert.ToString(RefersTo);

        // "=Sheet1!$A$1:$B$2" resolves to that range of that sheet.
        public Range RefersToRange
        {
            get
            {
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
