// Stand-in for the Excel object model (Microsoft.Office.Interop.Excel): holds in memory what the add-in sets and reads back.
using System;

namespace Microsoft.Office.Interop.Excel
{
    public class Validation
    {
        internal Validation(Range area)
        {
            Area = area;
        }

        public XlDVType Type { get; private set; }

        public object AlertStyle { get; private set; }

        public object Operator { get; private set; }

        public string Formula1 { get; private set; }

        public string Formula2 { get; private set; }

        public bool IgnoreBlank { get; set; }

        public bool InCellDropdown { get; set; }

        public bool ShowInput { get; set; }

        public bool ShowError { get; set; }

        internal Range Area { get; }

        /// <summary>
        /// Excel raises an error when the range already has validation; this stub adds another
        /// entry without checking.
        /// </summary>
        public void Add(XlDVType Type, object AlertStyle = null, object Operator = null, object Formula1 = null, object Formula2 = null)
        {
            this.Type = Type;
            this.AlertStyle = AlertStyle;
            this.Operator = Operator;
            this.Formula1 = Formula1 is System.Reflection.Missing ? null : Convert.ToString(Formula1);
            this.Formula2 = Formula2 is System.Reflection.Missing ? null : Convert.ToString(Formula2);
            Area.Worksheet.Validations.Add(this);
        }

        public void Delete()
        {
            Area.Worksheet.Validations.RemoveAll(a => a.Area.Intersects(Area));
        }
    }
}
