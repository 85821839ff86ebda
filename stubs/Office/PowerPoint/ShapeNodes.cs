// Stand-in for the PowerPoint object model (Microsoft.Office.Interop.PowerPoint): holds in memory what the add-in sets and reads back.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class ShapeNodes
    {
        private readonly List<ShapeNode> _items = new List<ShapeNode>();

        public int Count => _items.Count;

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public ShapeNode this[int Index] => _items[Index - 1];
    }
}
