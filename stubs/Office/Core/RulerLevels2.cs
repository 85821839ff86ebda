// Stand-in for the shared Office object model (Microsoft.Office.Core): holds in memory what the add-in sets and reads back.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Core
{
    public class RulerLevels2 : IEnumerable
    {
        private readonly List<RulerLevel2> _levels = new List<RulerLevel2>();

        public RulerLevels2()
        {
            for (int i = 0; i < 9; i++)
            {
                _levels.Add(new RulerLevel2());
            }
        }

        public int Count => _levels.Count;

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public RulerLevel2 this[int Index] => Item(Index);

        public RulerLevel2 Item(int Index)
        {
            // Out of range gives ArgumentOutOfRangeException, not COMException.
            return _levels[Index - 1];
        }

        public IEnumerator GetEnumerator()
        {
            return _levels.GetEnumerator();
        }
    }
}
