// Stand-in for the Excel object model (Microsoft.Office.Interop.Excel): holds in memory what the add-in sets and reads back.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Excel
{
    public class FormatConditions
    {
        private readonly List<FormatCondition> _items = new List<FormatCondition>();

        public int Count => _items.Count;

        public object Item(object Index)
        {
            return _items[System.Convert.ToInt32(Index) - 1];
        }
    }
}
