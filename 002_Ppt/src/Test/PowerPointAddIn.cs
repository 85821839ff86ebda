using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Tools;
using NUnit.Framework;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Ppt.Base.Panes;
using Pridania.Miriro.Ppt.Base.UI;
using Pridania.Miriro.Ppt.Model;

namespace Pridania.Miriro.Ppt.Test
{
    /// <summary>
    /// Runs the add-in's start once, on a stand-in PowerPoint with a fresh user profile (the first-run trial).
    /// ThisAddIn can't load under Mono (WPF), so the test does its part: the wiring of AddInStartup.
    /// </summary>
    [SetUpFixture]
    public class PowerPointAddIn
    {
        public static Application PowerPoint { get; private set; }

        public static Exception StartStopped { get; private set; }

        public static List<string> Calls { get; } = new List<string>();

        [OneTimeSetUp]
        public void Start()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName);
            PowerPoint = new Application();
            PowerPoint.Presentations.Add().Slides.Add(1, PpSlideLayout.ppLayoutTitleOnly);
            PridaniaFactory.SetInstance(PowerPoint);

            // What can't run under Mono: the handler service lists the add-in's types, the callout service too,
            // and the task panes live in ThisAddIn's collection.
            PridaniaFactory.SetInstance<PptHandlerService>(new HandlerService());
            PridaniaFactory.SetInstance<CalloutService>(null);
            PridaniaFactory.SetInstance(new TaskPaneService(new CustomTaskPaneCollection()));
            try
            {
                AddInStartup.Initialize(PowerPoint, new AddIn(), "paneClassDC");
            }
            catch (TypeLoadException ex)
            {
                // the product guide's steps have a WPF field: the start's last step
                StartStopped = ex;
            }
            AddInStartup.Subscribe(
                ribbon => Calls.Add("ShowFirstRun"),
                licence => Calls.Add("Authorized"),
                (Presentation presentation, ref bool cancel) => Calls.Add("PresentationBeforeClose"),
                (sender, e) => Calls.Add("ColorsPaneSetting"),
                activate => Calls.Add("RefreshContextMenus"));
        }

        public static Slide NewSlide()
        {
            Presentation presentation = PowerPoint.ActivePresentation;
            Slide slide = presentation.Slides.Add(presentation.Slides.Count + 1, PpSlideLayout.ppLayoutTitleOnly);
            slide.Select();
            return slide;
        }

        public static Ribbon AddInRibbon => PridaniaFactory.GetInstance<Ribbon>();

        /// <summary>
        /// The add-in's handler types that load under Mono.
        /// </summary>
        public static IEnumerable<Type> HandlerTypes()
        {
            try
            {
                return typeof(Ribbon).Assembly.GetTypes().Where(t => t.HasAttribute<HandlerIdAttribute>());
            }
            catch (ReflectionTypeLoadException ex)
            {
                return ex.Types.Where(t => t != null && t.HasAttribute<HandlerIdAttribute>());
            }
        }

        public sealed class Control : IRibbonControl
        {
            public Control(string id)
            {
                Id = id;
            }

            public string Id { get; }

            public object Context => null;

            public string Tag => string.Empty;
        }

        private sealed class AddIn : IPridaniaAddin<Application>
        {
            public TimeSpan LoadingTimeElapsed => TimeSpan.Zero;
        }

        /// <summary>
        /// The handler service with the handler types of the add-in that load under Mono:
        /// PptHandlerService's own Initialize calls Assembly.GetTypes(), which fails there.
        /// </summary>
        private sealed class HandlerService : PptHandlerService
        {
            private readonly Dictionary<string, Handler> _handlers = new Dictionary<string, Handler>();

            public override Handler RequestUIHandler(IRibbonControl control)
            {
                if (!_handlers.TryGetValue(control.Id, out Handler handler))
                {
                    Type type = HandlerTypes().FirstOrDefault(t => t.Attribute<HandlerIdAttribute>().ControlIds.Contains(control.Id));
                    // one instance a handler type, as PptHandlerService keeps them
                    handler = type == null ? null : _handlers.Values.FirstOrDefault(h => h?.GetType() == type) ?? PridaniaFactory.CreateInstance<Handler>(type);
                    _handlers[control.Id] = handler;
                }
                return handler;
            }
        }
    }
}
