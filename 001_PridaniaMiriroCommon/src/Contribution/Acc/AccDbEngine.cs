using System;
using System.Runtime.InteropServices;

namespace Pridania.Miriro.Common.Contribution.Acc
{
    /// <summary>
    /// Wraps the DAO engine object and owns the wrapper of its default workspace.
    /// </summary>
    public class AccDbEngine : IDisposable
    {
        private object ProxyObject;

        private Type ProxyType;

        private AccWorkspace _workspace;

        /// <summary>
        /// Initializes a new instance of the <see cref="AccDbEngine"/> class.
        /// </summary>
        public AccDbEngine(object proxy)
        {
            this.ProxyObject = proxy;
            this.ProxyType = proxy.GetType();
        }

        /// <summary>
        /// Gets the default workspace (Workspaces(0)).
        /// </summary>
        public AccWorkspace Workspace
        {
            get
            {
                if (this._workspace == null)
                {
                    // Reads the Workspaces collection, then its Item at index 0. The wrapper is
                    // created once and cached.
                    this._workspace = this.GetObject<AccWorkspace>(this.GetObject("Workspaces"), "Item", 0);
                }
                return this._workspace;
            }
        }

        /// <summary>
        /// Gets the object indicated by the specified name.
        /// </summary>
        /// <param name="name">The name of the object</param>
        /// <returns>Returns the object indicated bt the specified name</returns>
        private object GetObject(string name)
        {
            return this.ProxyType.InvokeMember(name, System.Reflection.BindingFlags.GetProperty, null, this.ProxyObject, null);
        }

        /// <summary>
        /// Gets the nested proxy object.
        /// </summary>
        /// <typeparam name="T">The type of the object</typeparam>
        /// <param name="container">The container object</param>
        /// <param name="name">The name of the object</param>
        /// <param name="args">The arguments passed to the object</param>
        /// <returns>Returns the object</returns>
        private T GetObject<T>(object container, string name, object args) where T : class
        {

            // Late-bound on the container's runtime type. args is passed as the single index
            // argument.
            var proxyObject = container.GetType().InvokeMember(name, System.Reflection.BindingFlags.GetProperty, null, container, new object[] { args });
            return (T)Activator.CreateInstance(typeof(T), proxyObject);
        }

        #region IDisposable Support
        /// <summary>
        /// Releases its COM object.
        /// </summary>
        public void Dispose()
        {
            // The workspace wrapper is released before the engine that produced it.
            this._workspace?.Dispose();
            this._workspace = null;
            
            if (this.ProxyObject != null)
            {
                Marshal.ReleaseComObject(this.ProxyObject);
                this.ProxyObject = null;
            }
        }
        #endregion
    }
}
