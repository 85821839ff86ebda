// Stand-in for the PowerPoint object model (Microsoft.Office.Interop.PowerPoint): holds in memory what the add-in sets and reads back.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class ActionSettings : IEnumerable
    {
        private readonly List<ActionSetting> _items = new List<ActionSetting> { new ActionSetting(), new ActionSetting() };

        public int Count => _items.Count;

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public ActionSetting this[PpMouseActivation Index] => Item(Index);

        public ActionSetting Item(PpMouseActivation Index)
        {
            return _items[(int)Index - 1];
        }

        public IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }
}
