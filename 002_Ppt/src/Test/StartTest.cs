/*
 * The test parses the ribbon XML that the add-in returns for a presentation and collects the ids
 * of controls whose callbacks are handler callbacks. It requires those ids to match, in both
 * directions, the control ids named by HandlerIdAttribute on the types PptHandlerService
 * registers. It also checks that every callback named in the XML exists as a public method of
 * Ribbon.
 */
using System.Linq;
using System.Xml.Linq;
using NUnit.Framework;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Ppt.Base.UI;
using static Pridania.Miriro.Ppt.Test.PowerPointAddIn;

namespace Pridania.Miriro.Ppt.Test
{
    public class StartTest
    {
        [Test]
        public void EveryRibbonIdWiredToAHandlerCallbackIsNamedByAHandlerId()
        {
            string[] handlerCallbacks = { "OnAction", "OnSetChecked", "OnGetChecked", "DDOnAction", "OnChange", "OnGetText", "OnGetItemCount", "OnGetItemLabel" };
            XDocument xml = XDocument.Parse(AddInRibbon.GetCustomUI("Microsoft.PowerPoint.Presentation"));
            // A control counts as wired when any of its attribute values is one of the handler
            // callback names.
            var wired = xml.Descendants().Where(e => e.Attribute("id") != null && e.Attributes().Any(a => handlerCallbacks.Contains(a.Value)))
                .Select(e => e.Attribute("id").Value).ToList();
            var named = PridaniaFactory.GetInstance<PptHandlerService>().Types.SelectMany(t => t.Attribute<HandlerIdAttribute>().ControlIds).ToList();

            // Two superset checks make the sets equal while still reporting which side has an
            // extra id.
            Assert.That(named, Is.SupersetOf(wired));
            Assert.That(wired, Is.SupersetOf(named));
            // every callback the XML names is a public method of the Ribbon
            var callbacks = xml.Descendants().SelectMany(e => e.Attributes()).Where(a => a.Name.LocalName.StartsWith("on") || a.Name.LocalName.StartsWith("get")).Select(a => a.Value).Distinct();
            Assert.That(typeof(Ribbon).GetMethods().Select(m => m.Name), Is.SupersetOf(callbacks));
        }
    }
}
