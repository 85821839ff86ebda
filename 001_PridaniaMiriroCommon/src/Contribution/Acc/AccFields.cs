using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Runtime.InteropServices;
using Pridania.Miriro.Common.Extensions;

namespace Pridania.Miriro.Common.Contribution.Acc
{
    /// <summary>
    /// Snapshot of a Fields collection: all fields are wrapped in the constructor, and the list is
    /// never refreshed later.
    /// </summary>
    public class AccFields : IEnumerable<AccField>, IDisposable
    {
        private object ProxyObject;

        private Type ProxyType;

        private List<AccField> fields;

        /// <summary>
        /// Initializes a new instance of the <see cref="AccFields"/> class.
        /// </summary>
        public AccFields(object proxy)
        {
            this.ProxyObject = proxy;
            this.ProxyType = proxy.GetType();
            this.GetFieldsSafe();
        }

        /// <summary>
        /// Gets the <see cref="AccField"/> object with specified name.
        /// </summary>
        /// <param name="name">The name of filed</param>
        /// <returns>Returns the <see cref="AccField"/></returns>
        public AccField this[string name]
        {
            get
            {
                // Names are compared case-sensitively. An unknown name makes First throw
                // InvalidOperationException.
                return this.fields.First(a => a.Name == name);
            }
        }

        /// <summary>
        /// Gets the fields is stored in the current object.
        /// </summary>
        private void GetFieldsSafe()
        {
            this.fields = new List<AccField>();
            // the proxy is the recordset's Fields collection (AccTable.Fields); Dispose releases it
            var fields = this.ProxyObject;
            Type fieldsProxyType = this.ProxyType;
            // Refresh runs before Count, so the count below reflects the collection's current
            // state.
            fieldsProxyType.InvokeMember("Refresh", System.Reflection.BindingFlags.InvokeMethod, null, fields, null);
            var count = Convert.ToInt32(fieldsProxyType.InvokeMember("Count", System.Reflection.BindingFlags.GetProperty, null, fields, null));
            for (int i = 0; i < count; i++)
            {
                // Items are read by zero-based index, from 0 to count - 1.
                var item = fieldsProxyType.InvokeMember("Item", System.Reflection.BindingFlags.GetProperty, null, fields, new object[] { i });
                this.fields.Add(new AccField(item));
            }
        }
        #region IDisposable Support

        /// <summary>
        /// Releases its COM object.
        /// </summary>
        public void Dispose()
        {
            if(this.fields != null)
            {
                // Each field wrapper is released before the collection proxy that produced it.
                this.fields.ForEach(a => a.SafeDispose());
                this.fields.Clear();
                this.fields = null;
            }
            
            if (this.ProxyObject != null)
            {
                Marshal.ReleaseComObject(this.ProxyObject);
                this.ProxyObject = null;
            }
        }
        #endregion

        #region IEnumerable<AccField> Members

        public IEnumerator<AccField> GetEnumerator()
        {
            return this.fields.GetEnumerator();
        }
        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.fields.GetEnumerator();
        }
        #endregion
    }
}
