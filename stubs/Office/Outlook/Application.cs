// Stand-in for the Outlook object model (Microsoft.Office.Interop.Outlook): holds in memory what the add-in sets and reads back.
using System;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Outlook
{
    public class Application
    {
        public NameSpace Session { get; } = new NameSpace();

        // The items CreateItem made, in order.
        public List<object> CreatedItems { get; } = new List<object>();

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
