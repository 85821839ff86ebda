using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Pridania.Miriro.Common.Contribution.Acc
{
    /// <summary>
    /// Proxy for DAO.Table
    /// https://docs.microsoft.com/en-us/dotnet/api/microsoft.office.interop.access.dao.table
    /// </summary>
    public class AccTable : IDisposable
    {
        /// <summary>
        /// Every DAO member is reached late-bound through InvokeMember. A misspelled member name
        /// therefore fails only at run time, with a reflection exception.
        /// </summary>
        private object _proxy;
        private Type _objectType;
        private AccFields _fields;

        public AccTable(object proxy)
        {
            this._proxy = proxy;
            this._objectType = proxy.GetType();
        }

        public bool EOF => this.GetProperty("EOF");

        /// <summary>
        /// Moves the current position in a Recordset object to the next record.
        /// </summary>
        public void MoveNext()
        {
            this._objectType.InvokeMember("MoveNext",
                BindingFlags.InvokeMethod, null, this._proxy, new object[] { });
        }

        /// <summary>
        /// Reads the fields (with the values of the current record) anew.
        /// </summary>
        public AccFields Fields()
        {
            // Only one Fields wrapper is kept alive. Calling again disposes the previous one, so
            // an AccFields returned earlier must not be used after the next call.
            this._fields?.Dispose();
            this._fields = this.GetProperty<AccFields>("Fields");
            return this._fields;
        }

        /// <summary>
        /// Helper method to create proxy objects
        /// </summary>
        /// <typeparam name="T">Partial class type</typeparam>
        /// <param name="propertyName">Property name</param>
        /// <returns>new proxy instance</returns>
        private T GetProperty<T>(string propertyName) where T : class
        {
            object value = this._objectType.InvokeMember(propertyName,
                BindingFlags.GetProperty, null, this._proxy, new object[] { });
            // T must have a public constructor that takes the raw COM object as its only argument,
            // or CreateInstance throws.
            return (T)Activator.CreateInstance(typeof(T), new object[] { value });
        }

        /// <summary>
        /// Helper method for general properties
        /// </summary>
        /// <param name="propertyName">Property name</param>
        /// <returns>General value</returns>
        private bool GetProperty(string propertyName)
        {
            // The cast throws if the COM property does not come back as a boxed bool.
            return (bool)this._objectType.InvokeMember(propertyName,
                BindingFlags.GetProperty, null, this._proxy, new object[] { });
        }

        /// <summary>
        /// Dispose pattern
        /// </summary>
        public void Dispose()
        {
            // Must be called, if you want to call ReleaseComObject.
            this._fields?.Dispose();
            this._fields = null;

            // Nulling _proxy below makes a second Dispose do nothing. The fields were released
            // above, before the table itself.
            if (this._proxy != null)
            {
                // Do not use with AppDomain, it causes random errors.
                // See: https://stackoverflow.com/questions/158706/how-to-properly-clean-up-excel-interop-objects-in-c-sharp
                Marshal.ReleaseComObject(this._proxy);
                this._proxy = null;
            }
        }
    }
}
