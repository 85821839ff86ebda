/*
 * Registers the add-in's automation object with the host's COM add-ins before starting it through
 * VSTO's three initialization calls. With an id argument, it prints whether that control is
 * enabled, runs its action and counts the shapes on the active slide. Shutdown follows unless
 * something throws first.
 */
using System;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Tools;
using Microsoft.VisualStudio.Tools.Applications.Runtime;
using Pridania.Miriro.Ppt;
using Pridania.Miriro.Ppt.Base.UI;

namespace PowerPointHost
{
    /// <summary>
    /// Does PowerPoint's part for the add-in: creates the (stand-in) application with a presentation, starts ThisAddIn as VSTO does,
    /// loads its ribbon and runs the ribbon control whose id is given on the command line.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// COM interop and the add-in's Windows Forms panes need a single-threaded apartment.
        /// </summary>
        [STAThread]
        private static int Main(string[] args)
        {
            var application = new Application();
            Presentation presentation = application.Presentations.Add();
            // The new slide is selected so that it is the slide the active view reports after the
            // action.
            presentation.Slides.Add(1, PpSlideLayout.ppLayoutTitleOnly).Select();

            IEntryPoint addIn = new ThisAddIn(new Factory(), new HostServices(application));
            // VSTO lists the add-in in the host's COM add-ins, handing out its automation object (what the Excel add-in calls)
            application.COMAddIns.Add(new COMAddIn("Pridania.Miriro.Ppt", addIn.RequestComAddInAutomationService));
            // Same order as VSTO uses: Initialize, InitializeDataBindings, then
            // FinishInitialization.
            addIn.Initialize();
            addIn.InitializeDataBindings();
            addIn.FinishInitialization();

            var ribbon = (Ribbon)addIn.CreateRibbonExtensibilityObject();
            Console.WriteLine($"Ribbon XML: {ribbon.GetCustomUI("Microsoft.PowerPoint.Presentation").Length} characters");
            // The stub ignores invalidation and prints only tab activations.
            ribbon.Ribbon_Load(new HostRibbon());

            if (args.Length > 0)
            {
                var control = new HostControl(args[0]);
                // The enabled state is read before the action, so it shows the state before it
                // ran.
                Console.WriteLine($"{control.Id}: enabled {ribbon.OnGetEnabled(control)}");
                ribbon.OnAction(control);
                // The cast assumes the active view is still showing a slide.
                Slide slide = (Slide)application.ActiveWindow.View.Slide;
                Console.WriteLine($"Slide {slide.SlideIndex} holds {slide.Shapes.Count} shapes");
            }

            addIn.OnShutdown();
            return 0;
        }

        private sealed class HostServices : IServiceProvider
        {
            private readonly Application _application;

            public HostServices(Application application)
            {
                _application = application;
            }

            public object GetService(Type serviceType)
            {
                // Only Application is supplied, and other requests get null.
                return serviceType == typeof(Application) ? _application : null;
            }
        }

        private sealed class HostRibbon : IRibbonUI
        {
            public void Invalidate()
            {
            }

            public void InvalidateControl(string ControlID)
            {
            }

            public void ActivateTab(string ControlID)
            {
                Console.WriteLine($"Tab {ControlID} activated");
            }
        }

        private sealed class HostControl : IRibbonControl
        {
            public HostControl(string id)
            {
                Id = id;
            }

            public string Id { get; }

            /// <summary>
            /// The context is null and the tag empty, so only the id reaches the handler.
            /// </summary>
            public object Context => null;

            public string Tag => string.Empty;
        }
    }
}
