using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Pridania.Miriro.Common.Contribution.Models
{
    [Serializable]
    public class DataResult2 : ISerializable
    {
        private readonly IEnumerable<DataHeader> _headers;
        private readonly IEnumerable<DataItem> _items;

        public DataResult2(IEnumerable<DataHeader> headers, IEnumerable<DataItem> items)
        {
            //Remove header without columns.. this might happen if the user select a header, but no values
            //exist in that column. If this happen we cannot do anything about it... 

            //we cannot just say "if there are no items then return", because a header is not
            //only representing its values, but also the position of it.

            this._headers = headers.Where(a => !string.IsNullOrEmpty(a.DisplayValue)).ToArray();
            // Must run after _headers is set, since it filters against the kept headers. Items in
            // columns of dropped headers are discarded.
            this._items = items.Where(a => this.Headers.Any(d => d.ExcelColumn == a.Column)).ToArray();

            int position = 0;

            // The passed-in header objects are changed in place. Position counts kept headers
            // only, so headers in columns B, D and E get positions 0, 1 and 2.
            foreach (DataHeader header in this.Headers)
            {
                header.Items = this.Items.Where(a => a.Column == header.ExcelColumn).ToArray();
                header.Position = position++;
            }
        }

        protected DataResult2(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException(nameof(info));
            }

            // The headers keep their own serialized Items and Position. Neither is recomputed
            // here.
            this._headers = (DataHeader[])info.GetValue(nameof(Headers), typeof(DataHeader[]));
            this._items = (DataItem[])info.GetValue(nameof(Items), typeof(DataItem[]));
        }

        public IEnumerable<DataHeader> Headers => this._headers;

        public IEnumerable<DataItem> Items => this._items;

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(nameof(Headers), this.Headers.ToArray());
            info.AddValue(nameof(Items), this.Items.ToArray());
        }


    }
}
