// Stand-in for the Outlook object model (Microsoft.Office.Interop.Outlook): holds in memory what the add-in sets and reads back.
using System;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Outlook
{
    public class Application
    {
        // Outlook runs once a machine: every Application object reaches the same session and items.
        private static readonly NameSpace RunningSession = new NameSpace();
        private static readonly List<object> RunningItems = new List<object>();

        public NameSpace Session => RunningSession;

        // The items CreateItem made, in order.
        public List<object> CreatedItems => RunningItems;

        public object CreateItem(OlItemType ItemType)
        {
            if (ItemType != OlItemType.olMailItem)
            {
                throw new NotSupportedException("The Outlook stand-in creates mail items only.");
            }
            var item = new MailItem(this);
            CreatedItems.Add(item);
            return item;
        }

        public void Quit()
        {
        }
    }
}
