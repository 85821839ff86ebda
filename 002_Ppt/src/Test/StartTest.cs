using System.Linq;
using System.Xml.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using NUnit.Framework;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Configuration;
using Pridania.Miriro.Common.Contracts;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.License;
using Pridania.Miriro.Common.Logging;
using Pridania.Miriro.Common.Service;
using Pridania.Miriro.Ppt.Base.Service;
using Pridania.Miriro.Ppt.Base.UI;
using Pridania.Miriro.Ppt.Components.TableDesigner.Service;
using Pridania.Miriro.Ppt.Model;
using static Pridania.Miriro.Ppt.Test.PowerPointAddIn;

namespace Pridania.Miriro.Ppt.Test
{
    public class StartTest
    {
        [Test]
        public void StartRegistersTheServicesItsCallersFetch()
        {
            Assert.That(PridaniaFactory.TryGetInstance<Application>(), Is.SameAs(PowerPoint));
            Assert.That(PridaniaFactory.TryGetInstance<IPridaniaAddin>(), Is.Not.Null);
            Assert.That(PridaniaFactory.TryGetInstance<ConfigurationFile>(), Is.Not.Null);
            Assert.That(PridaniaFactory.TryGetInstance<ILogger>(), Is.Not.Null);
            Assert.That(PridaniaFactory.TryGetInstance<PridaniaPptServiceHost>().Application, Is.SameAs(PowerPoint));
            Assert.That(PridaniaFactory.TryGetInstance<ISelectionService>(), Is.SameAs(PridaniaFactory.TryGetInstance<SelectionService>()));
            Assert.That(PridaniaFactory.TryGetInstance<IRefreshService>(), Is.InstanceOf<RefreshService>());
            Assert.That(PridaniaFactory.TryGetInstance<IRibbonInvalidate>(), Is.SameAs(AddInRibbon));
            Assert.That(PridaniaFactory.TryGetInstance<ActiveWindowService>(), Is.Not.Null);
            Assert.That(PridaniaFactory.TryGetInstance<TableService>(), Is.Not.Null);
            Assert.That(PridaniaFactory.TryGetInstance<IReportIssueService>(), Is.Not.Null);
            Assert.That(PridaniaFactory.TryGetInstance<TickService>().Enabled, Is.True);
            Assert.That(PridaniaFactory.TryGetInstance<PresentationService>().ActivePresentation, Is.SameAs(PowerPoint.ActivePresentation));
            // the first run's trial, granted by the licence itself
            Assert.That(PridaniaFactory.TryGetInstance<LicenceIntegrity>().IsAquired(), Is.True);
            Assert.That(StartStopped, Is.Null.Or.Message.Contains("PresentationFramework").Or.InnerException.Message.Contains("PresentationFramework"));
        }

        [Test]
        public void StartSubscribesTheAddInsHandlersToTheirEvents()
        {
            Calls.Clear();
            AddInRibbon.Ribbon_Load(null);
            Slide slide = NewSlide();
            slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 10, 10, 50, 50).Select();
            Settings settings = PridaniaFactory.GetInstance<Settings>();
            settings.IsShowColorsPane.Value = !settings.IsShowColorsPane.Value;
            PowerPoint.Presentations.Add().Close();

            Assert.That(Calls, Is.SupersetOf(new[] { "ShowFirstRun", "RefreshContextMenus", "ColorsPaneSetting", "PresentationBeforeClose" }));
        }

        [Test]
        public void EveryRibbonIdWiredToAHandlerCallbackIsNamedByAHandlerId()
        {
            string[] handlerCallbacks = { "OnAction", "OnSetChecked", "OnGetChecked", "DDOnAction", "OnChange", "OnGetText", "OnGetItemCount", "OnGetItemLabel" };
            XDocument xml = XDocument.Parse(AddInRibbon.GetCustomUI("Microsoft.PowerPoint.Presentation"));
            var wired = xml.Descendants().Where(e => e.Attribute("id") != null && e.Attributes().Any(a => handlerCallbacks.Contains(a.Value)))
                .Select(e => e.Attribute("id").Value).ToList();
            var named = HandlerTypes().SelectMany(t => t.Attribute<HandlerIdAttribute>().ControlIds).ToList();

            Assert.That(named, Is.SupersetOf(wired));
            Assert.That(wired, Is.SupersetOf(named));
            // every callback the XML names is a public method of the Ribbon
            var callbacks = xml.Descendants().SelectMany(e => e.Attributes()).Where(a => a.Name.LocalName.StartsWith("on") || a.Name.LocalName.StartsWith("get")).Select(a => a.Value).Distinct();
            Assert.That(typeof(Ribbon).GetMethods().Select(m => m.Name), Is.SupersetOf(callbacks));
        }
    }
}
