using System;
using System.IO;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Tools;
using NUnit.Framework;
using Pridania.Miriro.Common;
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

        [OneTimeSetUp]
        public void Start()
        {
            // Each run gets a new temp folder as its config home, so the add-in always meets an
            // unused profile and starts as a first run.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName);
            PowerPoint = new Application();
            // NewSlide reads ActivePresentation, so a presentation must exist before any test
            // runs.
            PowerPoint.Presentations.Add().Slides.Add(1, PpSlideLayout.ppLayoutTitleOnly);
            PridaniaFactory.SetInstance(PowerPoint);

            // What can't run under Mono: the callout service lists the add-in's types, and the task panes live in ThisAddIn's collection.
            PridaniaFactory.SetInstance<CalloutService>(null);
            PridaniaFactory.SetInstance(new TaskPaneService(new CustomTaskPaneCollection()));
            try
            {
                AddInStartup.Initialize(PowerPoint, new AddIn(), "paneClassDC");
            }
            catch (TypeLoadException)
            {
                // the product guide's steps have a WPF field: the start's last step
            }
        }

        public static Slide NewSlide()
        {
            Presentation presentation = PowerPoint.ActivePresentation;
            // Slide indices are 1-based, so Count + 1 appends at the end. Selecting it makes it
            // the target of the selection-driven handlers.
            Slide slide = presentation.Slides.Add(presentation.Slides.Count + 1, PpSlideLayout.ppLayoutTitleOnly);
            slide.Select();
            return slide;
        }

        public static Ribbon AddInRibbon => PridaniaFactory.GetInstance<Ribbon>();

        public sealed class Control : IRibbonControl
        {
            public Control(string id)
            {
                Id = id;
            }

            public string Id { get; }

            /// <summary>
            /// Tests only ever vary Id. Context stays null and Tag stays empty for every control.
            /// </summary>
            public object Context => null;

            public string Tag => string.Empty;
        }

        private sealed class AddIn : IPridaniaAddin<Application>
        {
            /// <summary>
            /// Zero keeps the start's timing out of the test.
            /// </summary>
            public TimeSpan LoadingTimeElapsed => TimeSpan.Zero;
        }
    }
}
