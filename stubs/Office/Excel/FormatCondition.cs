// Stand-in for the Excel object model (Microsoft.Office.Interop.Excel): holds in memory what the add-in sets and reads back.
using System;
using System.Reflection;

namespace Microsoft.Office.Interop.Excel
{
    public class FormatCondition
    {
        public int Type { get; private set; }

        public int Operator { get; private set; }

        public string Formula1 { get; private set; } = string.Empty;

        public string Formula2 { get; private set; } = string.Empty;

        /// <summary>
        /// Modify only records its arguments and does not check the formulas; Excel applies the
        /// changed condition to the cells' formatting.
        /// </summary>
        public void Modify(XlFormatConditionType Type, object Operator = null, object Formula1 = null, object Formula2 = null)
        {
            this.Type = (int)Type;
            this.Operator = IsMissing(Operator) ? 0 : Convert.ToInt32(Operator);
            this.Formula1 = IsMissing(Formula1) ? string.Empty : Convert.ToString(Formula1);
            this.Formula2 = IsMissing(Formula2) ? string.Empty : Convert.ToString(Formula2);
        }

        private static bool IsMissing(object value)
        {
            return value == null || value is Missing;
        }
    }
}
