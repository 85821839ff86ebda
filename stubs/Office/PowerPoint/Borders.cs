// Stand-in for the PowerPoint object model (Microsoft.Office.Interop.PowerPoint): holds in memory what the add-in sets and reads back.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Borders : IEnumerable
    {
        private readonly Dictionary<PpBorderType, LineFormat> _items = new[]
        {
            PpBorderType.ppBorderTop, PpBorderType.ppBorderLeft, PpBorderType.ppBorderBottom,
            PpBorderType.ppBorderRight, PpBorderType.ppBorderDiagonalDown, PpBorderType.ppBorderDiagonalUp,
        }.ToDictionary(a => a, a => new LineFormat { Visible = MsoTriState.msoFalse });

        public int Count => _items.Count;

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public LineFormat this[PpBorderType BorderType] => Item(BorderType);

        public LineFormat Item(PpBorderType BorderType)
        {
            return _items[BorderType];
        }

        public IEnumerator GetEnumerator()
        {
            return _items.Values.GetEnumerator();
        }

        internal void CopyTo(Borders target)
        {
            foreach (var item in _items)
            {
                StateCopier.Copy(item.Value, target._items[item.Key]);
            }
        }
    }
}
