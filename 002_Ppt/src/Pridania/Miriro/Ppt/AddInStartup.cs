/*
 * Starts the PowerPoint add-in. Initialize registers the host objects, configuration, logger and
 * version service in PridaniaFactory, then creates or registers the services in a fixed order, and
 * returns the service host it builds. Calls to GetInstance whose result is dropped only have the
 * factory produce that service at that point in the sequence. SetInstance<I>(GetInstance<T>())
 * registers the same object under an interface as well. Subscribe attaches handlers to events of
 * objects fetched from the factory, so it needs Initialize to have run first.
 */
using System;
using System.ComponentModel;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Configuration;
using Pridania.Miriro.Common.Contracts;
using Pridania.Miriro.Common.Forms;
using Pridania.Miriro.Common.Forms.Controls.ProductTour;
using Pridania.Miriro.Common.License;
using Pridania.Miriro.Common.Logging;
using Pridania.Miriro.Common.ReportIssues;
using Pridania.Miriro.Common.Service;
using Pridania.Miriro.Ppt.Base.Panes;
using Pridania.Miriro.Ppt.Base.Service;
using Pridania.Miriro.Ppt.Base.UI;
using Pridania.Miriro.Ppt.Components.ProductGuide;
using Pridania.Miriro.Ppt.Components.TableDesigner.Service;
using Pridania.Miriro.Ppt.Model;
using Microsoft.Office.Interop.PowerPoint;
using Application = Microsoft.Office.Interop.PowerPoint.Application;

namespace Pridania.Miriro.Ppt
{
    /// <summary>
    /// The add-in's start, run by <see cref="ThisAddIn"/>: sets in the factory what the host hands in and creates the services their callers fetch.
    /// </summary>
    public static class AddInStartup
    {
        public static PridaniaPptServiceHost Initialize(Application application, IPridaniaAddin<Application> addIn, string frameClass)
        {
            // The host application goes in first because services created below fetch it from the
            // factory; SelectionService does so in its constructor.
            PridaniaFactory.SetInstance(application);
            PridaniaFactory.SetInstance(addIn);
            // Registered a second time under the non-generic interface, so callers asking for
            // either type get the same add-in object.
            PridaniaFactory.SetInstance<IPridaniaAddin>(addIn);
            PridaniaFactory.SetInstance(new ConfigurationFile().TryAquireFromFilesystem());
            PridaniaFactory.SetInstance<ILogger>(NLogLogger.Init(typeof(AddInStartup).Assembly));
            PridaniaFactory.SetInstance(new AddinVersionService(typeof(AddInStartup).Assembly));
            PridaniaFactory.GetInstance<InvokerService>();
            PridaniaFactory.GetInstance<ShutdownService>();
            PridaniaFactory.GetInstance<Settings>();
            // LicenceIntegrity is created here and then reads the stored licence from the file
            // system.
            PridaniaFactory.GetInstance<LicenceIntegrity>().TryAquireFromFilesystem();

            var serviceHost = new PridaniaPptServiceHost(application);
            PridaniaFactory.SetInstance(serviceHost);
            // Set before the pane services; TaskPaneService asks ActiveWindowService for the
            // active window handle when it looks up or places a pane.
            PridaniaFactory.SetInstance<ActiveWindowService>(new PowerPointActiveWindowService());
            // From this point PresentationService follows the application's presentation and
            // selection events.
            PridaniaFactory.GetInstance<PresentationService>().Initialize(application);
            // SelectionService subscribes to PowerPoint's selection events in its constructor, so
            // this line also starts selection tracking.
            PridaniaFactory.SetInstance<ISelectionService>(PridaniaFactory.GetInstance<SelectionService>());
            PridaniaFactory.GetInstance<TickService>().Initialize();
            PridaniaFactory.GetInstance<MouseService>();
            PridaniaFactory.GetInstance<UndoRedoService>();
            PridaniaFactory.SetInstance<IRefreshService>(PridaniaFactory.GetInstance<RefreshService>());
            PridaniaFactory.SetInstance<IRibbonInvalidate>(PridaniaFactory.GetCreateInstance<Ribbon>());
            PridaniaFactory.SetInstance<ITaskPaneService>(PridaniaFactory.GetInstance<TaskPaneService>());
            PridaniaFactory.SetInstance<IReportIssueService>(new ReportIssueService());
            PridaniaFactory.GetInstance<PptHandlerService>();
            PridaniaFactory.GetInstance<TableService>();
            PridaniaFactory.SetInstance<CalloutServiceRoot>(PridaniaFactory.GetInstance<CalloutService>());
            // last: the product tour's steps name WPF types
            PridaniaFactory.SetInstance<IProductGuideService>(new ProductGuideService(application.HWND, frameClass, ProductGuideLoader.LoadProductTours()));
            // The same service host is also registered in the factory.
            return serviceHost;
        }

        /// <summary>
        /// Subscribes the add-in's handlers to the events they are written for.
        /// </summary>
        public static void Subscribe(Action<Ribbon> showFirstRun, Action<LicenceIntegrity> authorized, EApplication_PresentationBeforeCloseEventHandler presentationBeforeClose, PropertyChangedEventHandler colorsPaneSettingChanged, Action<bool> refreshContextMenus)
        {
            // Ribbon.RibbonLoaded is a static event, so it can be subscribed before or after any
            // Ribbon exists.
            Ribbon.RibbonLoaded += showFirstRun;
            PridaniaFactory.GetInstance<LicenceIntegrity>().Changed += authorized;
            PridaniaFactory.GetInstance<Application>().PresentationBeforeClose += presentationBeforeClose;
            PridaniaFactory.GetInstance<Settings>().IsShowColorsPane.PropertyChanged += colorsPaneSettingChanged;
            // The selection type is ignored; every selection change refreshes the context menus
            // with false.
            PridaniaFactory.GetInstance<SelectionService>().SelectionChanged += type => refreshContextMenus(false);
        }
    }
}
