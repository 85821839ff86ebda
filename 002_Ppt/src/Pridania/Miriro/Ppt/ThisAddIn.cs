using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Analytics;
using Pridania.Miriro.Common.Base;
using Pridania.Miriro.Common.Configuration;
using Pridania.Miriro.Common.Contracts;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Common.License;
using Pridania.Miriro.Common.Service;
using Pridania.Miriro.Common.StylePackage;
using Pridania.Miriro.Common.Utils;
using Pridania.Miriro.Common.Win32;
using Pridania.Miriro.Ppt.Base.Panes;
using Pridania.Miriro.Ppt.Base.Service;
using Pridania.Miriro.Ppt.Base.UI;
using Pridania.Miriro.Ppt.Components.CleverCluster.Forms;
using Pridania.Miriro.Ppt.Components.SelectionHighlight.Callouts;
using Pridania.Miriro.Ppt.Components.SmartAlignment.Callouts;
using Pridania.Miriro.Ppt.Components.SmartSticker.Callouts;
using Pridania.Miriro.Ppt.Components.TableDesigner.Callouts;
using Pridania.Miriro.Ppt.Model;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Tools;
using Application = Microsoft.Office.Interop.PowerPoint.Application;

namespace Pridania.Miriro.Ppt
{
    [Microsoft.VisualStudio.Tools.Applications.Runtime.StartupObjectAttribute(0)]
    [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
    public sealed partial class ThisAddIn : AddInBase, IPridaniaAddin<Application>
    {
        #region Members

        private nint? mainWindowHandle;
        private string applicationVersion;
        private PridaniaPptServiceHost serviceHost;
        private static bool isLoaded;
        private SelectedShapesCache selectedShapesCache;
        private static ThisAddIn singleton;
        private TimeSpan loadingTimeElapsed;
        private Exception suddenDeath;

        internal List<System.Windows.Window> openCallouts = new List<System.Windows.Window>();
        internal List<Form> openForms = new List<Form>();

        private Dictionary<string, List<Exception>> errors;
        private DelayedActionTimer delayedInvalidateScreen;
        private readonly AutoResetSemaphore<bool> isClosing = new AutoResetSemaphore<bool>();

        #endregion

        [System.Diagnostics.DebuggerNonUserCode()]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ThisAddIn(Microsoft.Office.Tools.Factory factory, IServiceProvider serviceProvider)
            : base(factory, serviceProvider, "AddIn", IdConstants.AddInAppName)
        {
            AddInContext.SetFactory(factory);
        }

        #region Properties

        /// <summary>
        /// Service host with all required services and events
        /// </summary>
        public PridaniaPptServiceHost Service { get => serviceHost; private set => serviceHost = value; }

        /// <summary>
        /// Startup of this addin has finished.
        /// </summary>
        public static bool Loaded { get => isLoaded; private set => isLoaded = value; }

        /// <summary>
        /// Cache containing already resolved streams for selected shapes
        /// </summary>
        public SelectedShapesCache SelectedShapesCache { get => selectedShapesCache; set => selectedShapesCache = value; }

        /// <summary>
        /// Main window of this process
        /// </summary>
        public IntPtr MainWindowHandle
        {
            get
            {
                if (!mainWindowHandle.HasValue)
                {
                    mainWindowHandle = new IntPtr(powerPointApp.HWND);
                }

                return mainWindowHandle.Value;
            }
        }

        /// <summary>
        /// Returns current application version
        /// </summary>
        public string ApplicationVersion
        {
            get
            {
                if (applicationVersion == null)
                {
                    applicationVersion = powerPointApp.Version;
                }

                return applicationVersion;
            }
        }

        /// <summary>
        /// Retruns this object singleton
        /// </summary>
        public static ThisAddIn Singleton { get => singleton; private set => singleton = value; }

        /// <summary>
        /// Return time how longs loading of this addin took
        /// </summary>
        public TimeSpan LoadingTimeElapsed { get => loadingTimeElapsed; private set => loadingTimeElapsed = value; }

        public Exception SuddenDeath { get => suddenDeath; private set => suddenDeath = value; }

        public static string FrameClass => Singleton.powerPointApp.Version == "14.0" ? "paneClassDC" : "DL:paneClassDC";

        /// <summary>
        /// Holds all exceptions throughout application lifetime. Can be used by e.g. bug report to create more detailed insight.
        /// </summary>
        public Dictionary<string, List<Exception>> Errors { get => errors; private set => errors = value; }
        private DelayedActionTimer DelayedInvalidateScreen { get => delayedInvalidateScreen; set => delayedInvalidateScreen = value; }
        public AutoResetSemaphore<bool> IsClosing => isClosing;

        #endregion


        #region Methods

        public Application HostApplication()
        {
            return PridaniaFactory.GetInstance<Application>();
        }

        private LicensePane licensePane;

        internal LicensePane GetLicensePane()
        {
            return licensePane;
        }

        internal void SetLicensePane(LicensePane pane)
        {
            licensePane = pane;
        }

        private void OnShowFirstRun(Ribbon ribbon)
        {
            PridaniaFactory.GetInstance<AnalyticsService>().Log(IdConstants.AddInAppName, "ShowFirstRun");

            // ensure tab visible when has no active license and is in demo mode only
            bool forceShowTab = PridaniaFactory.GetInstance<LicenceIntegrity>().IsAquiredAndValidated() == false;
            if (forceShowTab)
            {
                ribbon.ActivateAddinTab();
            }
        }

        protected override IRibbonExtensibility CreateRibbonExtensibilityObject()
        {
            return PridaniaFactory.GetCreateInstance<Ribbon>();
        }

        protected override object RequestComAddInAutomationService()
        {
            return new Components.TableDesigner.Service.TableDesignerService();
        }

        private void OnAuthorized(LicenceIntegrity licenceIntegrity)
        {
            var licenceState = licenceIntegrity;
            if (licenceState.Type != LicenceIntegrity.LicenceType.Trial)
            {
                PridaniaFactory.GetInstance<AnalyticsService>().Log(IdConstants.AddInAppName, "ShowGuideOnTrialLicense");
                Execute.Call(() =>
                {
                    StylePackage s = new StylePackage();
                    s.GetAndPlaceStylePackage(Pridania.Miriro.Common.Security.Security.GetHashString(licenceState.LicenseKey), false);
                }, Execute.CatchMode.LogActualCaller);
                Pridania.Miriro.Common.UserGuide.UserGuide.OpenUserGuide();
                PridaniaFactory.TryGetInstance<Ribbon>()?.DoInvalidate();
                PridaniaFactory.GetInstance<IProductGuideService>().StartTour("startTourKeyGetStarted");
            }
        }

        private void InternalStartup()
        {
            Singleton = this;

            Startup += ThisAddIn_Startup;
            Shutdown += ThisAddIn_Shutdown;
        }

        private void ThisAddIn_Startup(object sender, EventArgs e)
        {
            try
            {
                InitializeAddin();
            }
            catch (Exception ex)
            {
                SuddenDeath = ex;

                Execute.Call(() => 
                {
                    ErrorPane errorPane = PridaniaFactory.GetInstance<TaskPaneService>().ErrorPane();
                    errorPane.Notification("Can't start addin!", SuddenDeath);
                    errorPane.Pane.Visible = true;
                    this.GetCustomErrorPane();
                }, Execute.CatchMode.IgnoreException | Execute.CatchMode.LogActualCaller);
            }
            finally
            {
                // loading states
                Loaded = true;
            }

            return;
        }

        private void ThisAddIn_Shutdown(object sender, EventArgs e)
        {
            PridaniaFactory.GetInstance<ShutdownService>().IsShutdown = true;
            foreach (var item in openForms)
            {
                Execute.Call(() => item?.Close(),    Execute.CatchMode.IgnoreException | Execute.CatchMode.LogActualCaller);
                Execute.Call(() => item?.Dispose(),  Execute.CatchMode.IgnoreException | Execute.CatchMode.LogActualCaller);
            }
            GetCustomErrorPane();
        }

        public void RefreshContextMenus(bool activateApplication = false)
        {
            var selection = PridaniaFactory.GetInstance<SelectionService>().Selection();
            if (activateApplication)
            {
                PridaniaFactory.GetInstance<Application>().Activate();
            }
            RefreshContextMenus(selection);
        }

        private void RefreshContextMenus(Microsoft.Office.Interop.PowerPoint.Selection selection)
        {
            PridaniaFactory.GetInstance<AnalyticsService>().Log(IdConstants.AddInAppName, "RefreshContextMenus");
            if (selection.Type == PpSelectionType.ppSelectionShapes)
                SelectedShapesCache.UpdateCache(powerPointApp);
            else
                SelectedShapesCache.Clear();

            var pptWindow_ThreadID = User32.GetWindowThreadProcessId(PridaniaFactory.TryGetInstance<ActiveWindowService>().MainWindowHandle(), IntPtr.Zero);
            var foregroundWindow_ThreadID = User32.GetWindowThreadProcessId(User32.GetForegroundWindow(), IntPtr.Zero);

            // workaround: PowerPoint does not show context menus when its window is maximized and it's currently not active.
            // We return, in order to prevent openig of the contextmenu and allow PowerPoint being focused.
            if (pptWindow_ThreadID != foregroundWindow_ThreadID)
                return;

            if (!(PridaniaFactory.TryGetInstance<LicenceIntegrity>()?.IsAquired() ?? false))
                return;

            // context menus should being removed before rendering
            var columnConfigurationCallout = openCallouts
                .OfType<ColumnsConfigurationCallout>().ToArray();

            foreach (System.Windows.Window item in openCallouts)
            {
                item.Close();
            }
            openCallouts.DisposeClear(); // a good point to dispose now unused callout objects

            // desktop context menus must be closed here as they are disabled by previous operation
            foreach (Form form in openForms)
            {
                form.Close();
                form.Dispose();
            }
            openForms.Clear();

            // invalidate timer must be removed before showing context menu
            PridaniaFactory.GetInstance<TickService>().Remove(InvalidateContextMenu);


            // hack: prevent ShowContextMenu crashing Powerpoint when slides selected but not active
            if (powerPointApp.ActiveWindow.ActivePane.ViewType != PpViewType.ppViewNormal)
                return;


            if (selection.Type == PpSelectionType.ppSelectionShapes || selection.Type == PpSelectionType.ppSelectionText)
            {
                if (selection.ShapeRange.Count == 1)
                {
                    ReplaceShapePane();
                }
                else
                {
                    if (PridaniaFactory.GetInstance<Settings>().IsShowRefShapeFlag.Value)
                    {
                        var aCallout = new SmartAlignmentReferenceShape();
                        openCallouts.Add(aCallout);
                    }

                    if (LayoutEngine.AnyEligibleUnconnected(selection.ShapeRange.ToShapeList()))
                    {
                        if (PridaniaFactory.GetInstance<Settings>().IsShowContextMenu.Value)
                        {
                            var aCallout = new CleverClusterPreviewOverlay(powerPointApp.HWND, FrameClass);
                            openCallouts.Add(aCallout);
                        }
                    }
                }

                foreach (System.Windows.Window item in openCallouts)
                {
                    item.Show();
                }
                foreach (Form item in openForms)
                {
                    item.Show();
                }
                if (openCallouts.Count > 0)
                {
                    PridaniaFactory.GetInstance<Application>().ActivateApplication("RefreshContextMenus");
                    PridaniaFactory.GetInstance<TickService>().Add(InvalidateContextMenu);
                }
            }
        }

        private void HostApplication_PresentationBeforeClose(Presentation presentation, ref bool cancel)
        {
            IsClosing.Set(true, TimeSpan.FromSeconds(5));
        }


        private void SelectionSettingsPropertyHandler_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (ApplicationExtensions.ActiveWindow(PridaniaFactory.GetInstance<Application>(), false) != null && PridaniaFactory.GetInstance<LicenceIntegrity>().IsAquiredAndValidated())
            {
                ColorPane pane = PridaniaFactory.GetInstance<TaskPaneService>().ColorPane();
                if (PridaniaFactory.GetInstance<Settings>().IsShowColorsPane.Value)
                {
                    pane.ShowColors();
                    pane.Pane.Visible = true;
                }
                else
                {
                    pane.Pane.Visible = false;
                }
            }
        }

        private void InvalidateContextMenu()
        {
            if (Mouse.LeftButton != MouseButtonState.Pressed)
            {
                foreach (var callout in openCallouts)
                {
                    var type = callout.GetType();
                    if (type == typeof(CleverClusterContextMenu))
                    {
                        (callout as CleverClusterContextMenu).SetMenuPosition();
                    }
                    else if (type == typeof(SmartStickerCallout))
                    {
                        (callout as SmartStickerCallout).SetMenuPosition();
                    }
                    else if (type == typeof(SelectionHighlightCallout))
                    {
                        (callout as SelectionHighlightCallout).SetMenuPosition();
                    }
                    else if (type == typeof(SmartAlignmentReferenceShape))
                    {
                        (callout as SmartAlignmentReferenceShape).SetMenuPosition();
                    }
                    else if (type == typeof(CleverClusterPreviewOverlay))
                    {
                        (callout as CleverClusterPreviewOverlay).SetMenuPosition();
                    }
                }
            }
        }
        #endregion

        #region VSTO generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "14.0.0.0")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void Initialize()
        {
            base.Initialize();
            this.powerPointApp = base.GetHostItem<Microsoft.Office.Interop.PowerPoint.Application>(
                typeof(Microsoft.Office.Interop.PowerPoint.Application), "Application");
            AddInContext.SetThisAddIn(this);

            System.Windows.Forms.Application.EnableVisualStyles();

            this.InitializeCachedData();
            this.InitializeControls();
            this.InitializeComponents();
            this.InitializeData();
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "14.0.0.0")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void FinishInitialization()
        {
            this.InternalStartup();
            this.OnStartup();
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "14.0.0.0")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void InitializeDataBindings()
        {
            this.BeginInitialization();
            this.InitializeBindings();
            this.FinishInitializeCustomTaskPanes();
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "14.0.0.0")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void InitializeCachedData()
        {
            if (this.DataHost == null)
            {
                return;
            }

            if (this.DataHost.IsCacheInitialized)
            {
                this.DataHost.FillCachedData(this);
            }
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "14.0.0.0")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void InitializeData()
        {
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "14.0.0.0")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void InitializeBindings()
        {
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "14.0.0.0")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void InitializeControls()
        {
            this.customTaskPanes = AddInContext.GetFactory().CreateCustomTaskPaneCollection(null, null, "telderixPresentationCustomTaskPanes", "telderixPresentationCustomTaskPanes", this);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "14.0.0.0")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void InitializeComponents()
        {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        [System.Diagnostics.DebuggerNonUserCode()]
        private void StartCaching(string MemberName)
        {
            this.DataHost.StartCaching(this, MemberName);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        [System.Diagnostics.DebuggerNonUserCode()]
        private void StopCaching(string MemberName)
        {
            this.DataHost.StopCaching(this, MemberName);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        [System.Diagnostics.DebuggerNonUserCode()]
        private bool IsCached(string MemberName)
        {
            return this.DataHost.IsCached(this, MemberName);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        [System.Diagnostics.DebuggerNonUserCode()]
        private bool NeedsFill(string MemberName)
        {
            return this.DataHost.NeedsFill(this, MemberName);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "14.0.0.0")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void BeginInitialization()
        {
            this.BeginInit();
            this.customTaskPanes.BeginInit();
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "14.0.0.0")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void FinishInitializeCustomTaskPanes()
        {
            this.customTaskPanes.EndInit();
            this.EndInit();
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "14.0.0.0")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void OnShutdown()
        {
            ((System.IDisposable)(this.customTaskPanes)).Dispose();
            base.OnShutdown();
        }

        internal CustomTaskPaneCollection customTaskPanes;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "14.0.0.0")]
        internal Microsoft.Office.Interop.PowerPoint.Application powerPointApp;

        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "14.0.0.0")]
        private object missing = System.Type.Missing;

        #endregion
    }
}
