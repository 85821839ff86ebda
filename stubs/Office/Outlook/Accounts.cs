// Stand-in for the Outlook object model (Microsoft.Office.Interop.Outlook): holds in memory what the add-in sets and reads back.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Outlook
{
    public class Accounts : IEnumerable
    {
        private readonly List<Account> _items = new List<Account>();

        public int Count => _items.Count;

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public Account this[object Index] => Item(Index);

        public Account Item(object Index)
        {
            return _items[Convert.ToInt32(Index) - 1];
        }

        public IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }
}
