// Stand-in for the Excel object model (Microsoft.Office.Interop.Excel): holds in memory what the add-in sets and reads back.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Excel
{
    public class FormatConditions : IEnumerable
    {
        private readonly List<FormatCondition> _items = new List<FormatCondition>();

        public int Count => _items.Count;

        public object Item(object Index)
        {
            return _items[System.Convert.ToInt32(Index) - 1];
        }

        public object Add(XlFormatConditionType Type, object Operator = null, object Formula1 = null, object Formula2 = null)
        {
            var condition = new FormatCondition(this);
            condition.Modify(Type, Operator, Formula1, Formula2);
            _items.Add(condition);
            return condition;
        }

        public void Delete()
        {
            _items.Clear();
        }

        internal void Remove(FormatCondition condition)
        {
            _items.Remove(condition);
        }

        public IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }
}
