using System;
using System.Runtime.InteropServices;
using Pridania.Miriro.Common.Utils;

namespace Pridania.Miriro.Common.Contribution.Acc
{
    /// <summary>
    /// Represents the Microsoft Access Application.
    /// </summary>
    public class AccApplication : IDisposable
    {
        private object ProxyObject;

        private Type ProxyType;

        private AccDbEngine _accDbEngine;

        /// <summary>
        /// Initializes a new instance of the <see cref="AccApplication"/> class.
        /// </summary>
        public AccApplication()
        {
            // With throwOnError set, a ProgID that is not registered throws instead of returning
            // null.
            ProxyType = Type.GetTypeFromProgID("Access.Application.16", true);
            ProxyObject = Activator.CreateInstance(ProxyType);
        }

        /// <summary>
        /// Gets the database engine of Access.
        /// </summary>
        public AccDbEngine DBEngine
        {
            get
            {
                if (this._accDbEngine == null)
                {
                    // Wrapped once and cached, so every caller shares one engine and Dispose
                    // releases it.
                    this._accDbEngine = this.GetProxyObjectSafe<AccDbEngine>("DBEngine");
                }
                return this._accDbEngine;
            }
        }

        /// <summary>
        /// Call command but do not throw any exception.
        /// </summary>
        /// <param name="commandName">The name of the command</param>
        private void TryCallCommand(string commandName)
        {
            Execute.Call(() =>
            {
                this.ProxyType.InvokeMember(commandName, System.Reflection.BindingFlags.InvokeMethod, null, this.ProxyObject, null);
            },  Execute.CatchMode.CatchDoNothing);
        }

        /// <summary>
        /// Gets the proxy object as specified name and type.
        /// </summary>
        /// <typeparam name="T">The type of the proxy object</typeparam>
        /// <param name="name">The name of the object</param>
        /// <returns>Returns the proxy object as specified name and type</returns>
        private T GetProxyObjectSafe<T>(string name) where T : class
        {
            var proxyObject = this.ProxyType.InvokeMember(name, System.Reflection.BindingFlags.GetProperty, null, this.ProxyObject, null);
            // T must have a public constructor that takes the raw COM object.
            return (T)Activator.CreateInstance(typeof(T), proxyObject);
        }
        #region IDisposable Support

        /// <summary>
        /// Releases its COM object.
        /// </summary>
        public void Dispose()
        {
            // The engine is released before Access is told to quit. Quit errors are ignored, so
            // the application object is still released.
            this._accDbEngine?.Dispose();
            this._accDbEngine = null;
            
            if (this.ProxyObject != null)
            {
                this.TryCallCommand("Quit");
                Marshal.ReleaseComObject(this.ProxyObject);
            }
        }
        #endregion
    }
}
