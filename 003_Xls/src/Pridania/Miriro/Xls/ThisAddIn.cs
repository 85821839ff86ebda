/*
 * Hosts the Excel add-in in VSTO. The generated Initialize, InitializeDataBindings and
 * FinishInitialization run in that order, and the last one wires Startup and Shutdown. On Startup,
 * InitializeAddin registers Excel, the add-in and its configuration, logging, licence, window,
 * ribbon, pane, issue and tour services in PridaniaFactory, and a failure is kept in SuddenDeath.
 * Shutdown sets the shutdown flag and disposes the handler registry, watcher and invoker where
 * they exist.
 */
using System;
using System.ComponentModel;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Configuration;
using Pridania.Miriro.Common.Contracts;
using Pridania.Miriro.Common.Forms.Controls.ProductTour;
using Pridania.Miriro.Common.License;
using Pridania.Miriro.Common.Logging;
using Pridania.Miriro.Common.ReportIssues;
using Pridania.Miriro.Common.Service;
using Pridania.Miriro.Xls.Base.Panes;
using Pridania.Miriro.Xls.Base.UI;
using Pridania.Miriro.Xls.Components.Analytics.Panes;
using Pridania.Miriro.Xls.Components.ProductGuide;
using Microsoft.Office.Core;
using Microsoft.Office.Tools;
using Application = Microsoft.Office.Interop.Excel.Application;

namespace Pridania.Miriro.Xls
{
    [Microsoft.VisualStudio.Tools.Applications.Runtime.StartupObjectAttribute(0)]
    [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
    public sealed partial class ThisAddIn : AddInBase
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ThisAddIn(Microsoft.Office.Tools.Excel.ApplicationFactory factory, IServiceProvider serviceProvider)
            : base(factory, serviceProvider, "AddIn", "ThisAddIn")
        {
            // The factory is stored here because Initialize reads it back to build the task pane
            // collection.
            AddInHolder.SetApplicationFactory(factory);
        }

        public string ApplicationVersion => Application.Version;

        /// <summary>
        /// This is null until Initialize has run.
        /// </summary>
        public CustomTaskPaneCollection CustomTaskPanes => customTaskPanes;

        /// <summary>
        /// Exception that stopped the start, if any
        /// </summary>
        public Exception SuddenDeath { get; private set; }

        protected override IRibbonExtensibility CreateRibbonExtensibilityObject()
        {
            return PridaniaFactory.GetCreateInstance<Ribbon>();
        }

        protected override object RequestComAddInAutomationService()
        {
            // A new object is returned each time Office asks for the add-in's automation object.
            return new ExternalCalls();
        }

        private void InitializeAddin()
        {
            // Application and this are registered first because later services fetch them from the
            // factory; WorkbookWatcher's constructor, for one, reads Application.
            PridaniaFactory.SetInstance(Application);
            PridaniaFactory.SetInstance(this);
            PridaniaFactory.SetInstance(new ConfigurationFile().TryAquireFromFilesystem());
            PridaniaFactory.SetInstance<ILogger>(NLogLogger.Init(typeof(ThisAddIn).Assembly));
            // These calls only cause creation; their results are discarded.
            PridaniaFactory.GetInstance<InvokerService>();
            PridaniaFactory.GetInstance<ShutdownService>();
            // The result of loading the licence is not checked here.
            PridaniaFactory.GetInstance<LicenceIntegrity>().TryAquireFromFilesystem();
            PridaniaFactory.SetInstance(new PridaniaXlsServiceHost(Application));
            PridaniaFactory.SetInstance<ActiveWindowService>(new ExcelActiveWindowService());
            PridaniaFactory.SetInstance<IRibbonInvalidate>(PridaniaFactory.GetCreateInstance<Ribbon>());
            PridaniaFactory.SetInstance<ITaskPaneService>(PridaniaFactory.GetInstance<TaskPaneService>());
            PridaniaFactory.SetInstance<IReportIssueService>(new ReportIssueService());
            // Creating WorkbookWatcher subscribes it to the workbook events and reads the active
            // workbook at once.
            PridaniaFactory.GetInstance<WorkbookWatcher>();
            PridaniaFactory.GetInstance<RibbonHandlerRegistry>();
            PridaniaFactory.SetInstance<IProductGuideContainers>(new ProductGuideContainers(typeof(WorkBookServicePane)));
            // last: the product tour's steps name WPF types
            PridaniaFactory.SetInstance<IProductGuideService>(new ProductGuideService(Application.Hwnd, "XLMAIN", ProductGuideLoader.LoadProductTours()));
        }

        private void InternalStartup()
        {
            Startup += ThisAddIn_Startup;
            Shutdown += ThisAddIn_Shutdown;
        }

        private void ThisAddIn_Startup(object sender, EventArgs e)
        {
            // Any exception stops the sequence, so the services after the failing call stay
            // unregistered; code can check SuddenDeath to learn why.
            try
            {
                InitializeAddin();
            }
            catch (Exception ex)
            {
                SuddenDeath = ex;
            }
        }

        private void ThisAddIn_Shutdown(object sender, EventArgs e)
        {
            PridaniaFactory.GetInstance<ShutdownService>().IsShutdown = true;
            // TryGetInstance skips services that a failed start never created.
            PridaniaFactory.TryGetInstance<RibbonHandlerRegistry>()?.Dispose();
            PridaniaFactory.TryGetInstance<WorkbookWatcher>()?.Dispose();
            PridaniaFactory.TryGetInstance<DeferredInvoker>()?.Dispose();
        }

        #region VSTO generated code

        [System.Diagnostics.DebuggerNonUserCode()]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void Initialize()
        {
            base.Initialize();
            // Application is set before InitializeAddin runs, which registers it in the factory.
            this.Application = base.GetHostItem<Application>(typeof(Application), "Application");
            AddInHolder.SetAddIn(this);
            // This uses the factory stored by the constructor.
            this.customTaskPanes = AddInHolder.GetApplicationFactory().CreateCustomTaskPaneCollection(null, null, "CustomTaskPanes", "CustomTaskPanes", this);
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void FinishInitialization()
        {
            // The events are hooked before OnStartup, which raises Startup.
            this.InternalStartup();
            this.OnStartup();
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void InitializeDataBindings()
        {
            this.BeginInit();
            // The Begin and End calls nest: the add-in first, then the pane collection inside it.
            this.customTaskPanes.BeginInit();
            this.customTaskPanes.EndInit();
            this.EndInit();
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void OnShutdown()
        {
            ((IDisposable)this.customTaskPanes).Dispose();
            base.OnShutdown();
        }

        private CustomTaskPaneCollection customTaskPanes;

        internal Application Application;

        #endregion
    }
}
