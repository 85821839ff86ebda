// Stand-in for the shared Office object model (Microsoft.Office.Core): holds in memory what the add-in sets and reads back.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Core
{
    public class SmartArtNodes : IEnumerable
    {
        private readonly List<SmartArtNode> _items = new List<SmartArtNode>();

        internal SmartArtNodes()
        {
        }

        public int Count => _items.Count;

        public IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }
}
