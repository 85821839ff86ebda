// Stand-in for the VSTO runtime (Microsoft.Office.Tools.AddInBase): the base of an add-in's ThisAddIn; the host drives it through IEntryPoint.
using System;
using Microsoft.Office.Core;
using Microsoft.VisualStudio.Tools.Applications.Runtime;

namespace Microsoft.Office.Tools
{
    public class AddInBase : IEntryPoint
    {
        private readonly IServiceProvider _serviceProvider;

        /// <summary>
        /// The factory, primaryCookie and identifier arguments are ignored here, unlike VSTO's
        /// AddInBase, which uses them; only the service provider is kept, for GetHostItem.
        /// </summary>
        public AddInBase(Factory factory, IServiceProvider serviceProvider, string primaryCookie, string identifier)
        {
            _serviceProvider = serviceProvider;
        }

        public event EventHandler Startup;

        public event EventHandler Shutdown;

        /// <summary>Cached data of a document customization; an add-in has none.</summary>
        public CachedDataHost DataHost => null;

        protected virtual void Initialize()
        {
        }

        protected virtual void InitializeDataBindings()
        {
        }

        protected virtual void FinishInitialization()
        {
        }

        protected virtual void OnStartup()
        {
            Startup?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnShutdown()
        {
            Shutdown?.Invoke(this, EventArgs.Empty);
        }

        protected virtual IRibbonExtensibility CreateRibbonExtensibilityObject()
        {
            return null;
        }

        protected virtual object RequestComAddInAutomationService()
        {
            return null;
        }

        /// <summary>The host object the service provider serves for <paramref name="type"/>.</summary>
        protected T GetHostItem<T>(Type type, string name)
        {
            // The name argument is ignored in this stub; the host item is whatever the service
            // provider returns for the type, cast to T.
            return (T)_serviceProvider.GetService(type);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        void IEntryPoint.Initialize() => Initialize();

        void IEntryPoint.InitializeDataBindings() => InitializeDataBindings();

        void IEntryPoint.FinishInitialization() => FinishInitialization();

        IRibbonExtensibility IEntryPoint.CreateRibbonExtensibilityObject() => CreateRibbonExtensibilityObject();

        object IEntryPoint.RequestComAddInAutomationService() => RequestComAddInAutomationService();

        void IEntryPoint.OnShutdown() => OnShutdown();
    }
}
