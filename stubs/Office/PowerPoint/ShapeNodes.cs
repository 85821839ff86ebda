// Stand-in for the PowerPoint object model (Microsoft.Office.Interop.PowerPoint): holds in memory what the add-in sets and reads back.
using System.Collections;
using System.Collections.Generic;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class ShapeNodes : IEnumerable
    {
        private readonly List<ShapeNode> _items = new List<ShapeNode>();

        public int Count => _items.Count;

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public ShapeNode this[int Index] => Item(Index);

        public ShapeNode Item(int Index)
        {
            return _items[Index - 1];
        }

        public void Insert(int Index, MsoSegmentType SegmentType, MsoEditingType EditingType, float X1, float Y1, float X2 = 0, float Y2 = 0, float X3 = 0, float Y3 = 0)
        {
            _items.Insert(Index, new ShapeNode(SegmentType, EditingType, X1, Y1));
        }

        public void Delete(int Index)
        {
            _items.RemoveAt(Index - 1);
        }

        public IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }
}
