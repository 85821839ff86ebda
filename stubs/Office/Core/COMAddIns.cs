// Stand-in for the shared Office object model (Microsoft.Office.Core): holds in memory what the add-in sets and reads back.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Core
{
    public class COMAddIns : IEnumerable
    {
        private readonly List<COMAddIn> _items = new List<COMAddIn>();

        public int Count => _items.Count;

        // The host registers its add-ins here, as Office reads them from the registry.
        public COMAddIn Add(COMAddIn addIn)
        {
            _items.Add(addIn);
            return addIn;
        }

        public IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }
}
