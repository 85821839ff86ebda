// Stand-in for the Outlook object model (Microsoft.Office.Interop.Outlook): holds in memory what the add-in sets and reads back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace Microsoft.Office.Interop.Outlook
{
    public class Attachments : IEnumerable
    {
        private readonly List<Attachment> _items = new List<Attachment>();

        public int Count => _items.Count;

        public Attachment Item(object Index)
        {
            return _items[Convert.ToInt32(Index) - 1];
        }

        // Like Outlook, attaching a file that does not exist fails.
        public Attachment Add(object Source, object Type = null, object Position = null, object DisplayName = null)
        {
            string path = Convert.ToString(Source);
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("Cannot find this file.", path);
            }
            var attachment = new Attachment(path, DisplayName as string ?? Path.GetFileName(path));
            _items.Add(attachment);
            return attachment;
        }

        public IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }
}
