/*
 * Pairs a COM proxy object with a display name and a process id, and releases the proxy on
 * Dispose.
 */
using System;
using System.Runtime.InteropServices;

namespace Pridania.Miriro.Common.Contribution.Xls {
    public class ProxyInformation : IDisposable {
        public ProxyInformation(object proxy, string displayName, IntPtr processID) {
            if (proxy == null) {
                throw new ArgumentNullException("proxy");
            }
            Proxy = proxy;
            DisplayName = displayName;
            ProcessID = processID;
        }

        public string DisplayName {
            get; private set;
        }

        public IntPtr ProcessID { get; private set; }

        public object Proxy { get; private set; }

        public T TypedProxy<T>() where T : class {
            // This is a direct cast, so a wrong T throws InvalidCastException instead of returning
            // null.
            return (T)Proxy;
        }

        public void Dispose() {
            // Only proxies deriving from MarshalByRefObject are released; after release Proxy is
            // null, so a second call does nothing.
            if (Proxy != null && Proxy is MarshalByRefObject) {
                // release all references to this interface so it can be
                // garbage-collected
                Marshal.ReleaseComObject(Proxy);
                Proxy = null;
            }
        }

        public override string ToString() {
            // A blank name falls back to the type name from object.ToString.
            if (!string.IsNullOrWhiteSpace(DisplayName)) {
                return DisplayName;
            }
            return base.ToString();
        }
    }
}
