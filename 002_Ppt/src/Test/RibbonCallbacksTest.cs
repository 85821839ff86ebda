/*
 * Calls ribbon callbacks that have outside effects and checks them where they land: mails read
 * back through Outlook's created items, settings read from the configuration file on disk, colours
 * on the selected shape, and the licence after a refused activation. Toggles a test changes are
 * set back in finally, since every test shares one start.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using NUnit.Framework;
using Pridania.LicenceRepository.Common.Communication;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Configuration;
using Pridania.Miriro.Common.License;
using Pridania.Miriro.Common.Model;
using Pridania.Miriro.Common.Model.Colors;
using Pridania.Miriro.Common.Model.Colors.Commands;
using Pridania.Miriro.Ppt.Base.Panes;
using static Pridania.Miriro.Ppt.Test.PowerPointAddIn;
using Outlook = Microsoft.Office.Interop.Outlook;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using WF = System.Windows.Forms;

namespace Pridania.Miriro.Ppt.Test
{
    /// <summary>
    /// About, product tour, the settings form and the licence pane are WPF; user guide and knowledge base open a browser.
    /// </summary>
    public class RibbonCallbacksTest
    {
        [Test]
        public void FeedbackAndErrorReportOpenAMailToTheSupport()
        {
            AddInRibbon.OnFeedbackAction(new Control("Feedback"));
            // Each mail is taken as the last created item right after its handler runs, so the two
            // calls can't be reordered or merged.
            var feedback = (Outlook.MailItem)new Outlook.Application().CreatedItems.Last();
            AddInRibbon.OnSendErrorReport(new Control("ImageControl05"));
            var report = (Outlook.MailItem)new Outlook.Application().CreatedItems.Last();

            Assert.That(feedback.Subject, Is.EqualTo("Feedback:"));
            Assert.That(report.To, Is.EqualTo(feedback.To).And.Contains("support@"));
            Assert.That(report.Subject, Does.StartWith("Logs, "));
            // The attachment is a zip whose name carries an eight-digit date, a T, six digits of
            // time and a closing Z.
            Assert.That(report.Attachments.Item(1).FileName, Does.Match(@"^PridaniaMiriroLogs_\d{8}T\d{6}Z\.zip$"));
        }

        [Test]
        public void TheTogglesSaveTheirSettings()
        {
            var contextMenus = new Control("ContextMenuToggleButton");
            var colorsPane = new Control("ShowHideColorsPane");
            try
            {
                AddInRibbon.ContextMenuToggleButtonOnAction(contextMenus, false);
                AddInRibbon.ShowHideColorsPaneOnAction(colorsPane, false);

                Assert.That(AddInRibbon.ContextMenuToggleButtonGetPressed(contextMenus) || AddInRibbon.ShowHideColorsPaneGetPressed(colorsPane), Is.False);
                // The settings are read back from the file, not from the ribbon, so the check
                // covers the saving too.
                XElement ribbon = XDocument.Load(Path.Combine(PridaniaFolderConstants.CommonFolderPath, ConfigurationFile.ConfigFileName)).Root.Element("Ribbon");
                Assert.That((string)ribbon.Element("IsShowContextMenu") + (string)ribbon.Element("IsShowColorsPane"), Is.EqualTo("falsefalse"));
            }
            finally
            {
                AddInRibbon.ContextMenuToggleButtonOnAction(contextMenus, true);
                AddInRibbon.ShowHideColorsPaneOnAction(colorsPane, true);
            }
        }

        [Test]
        public void TheColorsPaneAppliesAColourAndMarksTheColourOfTheSelectedShape()
        {
            Slide slide = NewSlide();
            Shape other = slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 100, 10, 50, 50);
            Shape shape = slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 10, 10, 50, 50);
            shape.Select();
            ColorPane pane = PridaniaFactory.GetInstance<TaskPaneService>().ColorPane();

            pane.ShowColors();
            // Buttons come from the rows from the Fill heading on, in order, and are paired with
            // the visible fill commands in the same order; the first pair whose colour isn't
            // transparent is clicked.
            var fillButtons = pane.Controls[0].Controls.Cast<WF.Control>().SkipWhile(c => c.Text != "Fill").SelectMany(row => row.Controls.OfType<WF.Button>());
            var fills = PridaniaFactory.GetInstance<ColorsDocument>().PaletteGroup.FillColors.Value.AllColors.Where(p => p.IsVisible.Value).SelectMany(p => p.Commands);
            var (button, fill) = fillButtons.Zip(fills, (b, c) => (b, c)).First(pair => !(pair.c.Color is TransparentColor));
            button.PerformClick();

            Assert.That(fill.Color.Compare(shape.Fill.ForeColor), Is.True);
            Assert.That(fill.IsChecked, Is.True);
            // IsChecked follows the selection: it clears for the unpainted rectangle and sets
            // again when the painted one is reselected.
            other.Select();
            Assert.That(fill.IsChecked, Is.False);
            shape.Select();
            Assert.That(fill.IsChecked, Is.True);
        }

        [Test]
        public void ActivationIsRefusedAndLeavesTheLicenceAsItWas()
        {
            LicenceIntegrity licence = PridaniaFactory.GetInstance<LicenceIntegrity>();
            LicenceIntegrity.LicenceType type = licence.Type;

            // A refused activation throws RestException and leaves the type and the empty key as
            // they were.
            Assert.That(() => licence.ActivateLicence("AAAAA-BBBBB-CCCCC-DDDDD-EEEEE"), Throws.InstanceOf<RestException>());
            Assert.That(licence.Type, Is.EqualTo(type));
            Assert.That(licence.LicenseKey, Is.Empty);
        }
    }
}
