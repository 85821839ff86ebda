using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Pridania.Miriro.Common.Contribution.Acc
{
    /// <summary>
    /// Proxy for the
    /// https://docs.microsoft.com/en-us/dotnet/api/microsoft.office.interop.access.workspace
    /// </summary>
    public class AccWorkspace : IDisposable
    {
        /// <summary>
        /// Uses the same late-bound pattern as AccTable. Only one database wrapper is kept open at
        /// a time.
        /// </summary>
        private object _proxy;
        private Type _objectType;
        private AccDatabase _database;

        public AccWorkspace(object proxy)
        {
            this._proxy = proxy;
            this._objectType = proxy.GetType();
        }

        /// <summary>
        /// Opens the database file.
        /// </summary>
        /// <param name="fileName">Path of the database</param>
        /// <returns>The opened database</returns>
        public AccDatabase OpenDatabase(string fileName)
        {
            // Opening another database disposes the previous wrapper first. An AccDatabase from an
            // earlier call must not be used afterwards.
            this._database?.Dispose();
            this._database = this.GetMethod<AccDatabase>("OpenDatabase", fileName);
            return this._database;
        }

        /// <summary>
        /// Helper method to create proxy objects
        /// </summary>
        /// <typeparam name="T">Partial class type</typeparam>
        /// <param name="propertyName">Property name</param>
        /// <returns>new proxy instance</returns>
        private T GetMethod<T>(string propertyName, object arg) where T : class
        {
            // The single argument is passed positionally to the COM method. The result is wrapped
            // in a new T, which needs a constructor taking one object.
            object value = this._objectType.InvokeMember(propertyName,
                BindingFlags.InvokeMethod, null, this._proxy, new object[] { arg });
            return (T)Activator.CreateInstance(typeof(T), new object[] { value });
        }

        /// <summary>
        /// Dispose pattern
        /// </summary>
        public void Dispose()
        {
            // Must be called, if you want to call ReleaseComObject.
            this._database?.Dispose();
            this._database = null;

            // The database is released before the workspace. Nulling _proxy makes a repeat Dispose
            // do nothing.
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
