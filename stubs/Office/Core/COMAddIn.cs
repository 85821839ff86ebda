// Stand-in for the shared Office object model (Microsoft.Office.Core): holds in memory what the add-in sets and reads back.
using System;

namespace Microsoft.Office.Core
{
    // An add-in registered with the host; connecting it loads it, and Object is what it hands out for automation.
    public class COMAddIn
    {
        private readonly Func<object> _connect;

        public COMAddIn(string progId, Func<object> connect)
        {
            ProgId = progId;
            _connect = connect;
        }

        public string ProgId { get; }

        public object Object { get; set; }

        public bool Connect
        {
            get { return Object != null; }
            set { Object = value ? Object ?? _connect() : null; }
        }
    }
}
