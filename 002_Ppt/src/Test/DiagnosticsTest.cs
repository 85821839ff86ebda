/*
 * Drives the diagnostics toggles of the ribbon the way a user would, through OnSetChecked and
 * OnGetChecked on controls built from their ids, and reads the results from the task pane service
 * and the service host. Each check selects a fresh box on a new slide, so the pane's text can only
 * have come from that selection. Switches a test turns off are turned back on in a finally block,
 * since every test shares the one start made by PowerPointAddIn.
 */
using System;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using NUnit.Framework;
using Pridania.Miriro.Common;
using Pridania.Miriro.Ppt.Base.Panes;
using Pridania.Miriro.Ppt.Components.Analytics.Panes;
using Pridania.Miriro.Ppt.Model;
using static Pridania.Miriro.Ppt.Test.PowerPointAddIn;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace Pridania.Miriro.Ppt.Test
{
    public class DiagnosticsTest
    {
        /// <summary>
        /// Only the {0} placeholder takes an argument, the new box's Id; the bounds 10, 20, 30, 40
        /// are the ones SelectNewBox always gives.
        /// </summary>
        [TestCase("ShowHideSelectedShapePane", typeof(SelectedShapePane), "Box (Id {0}, msoAutoShape): Left 10, Top 20, Width 30, Height 40")]
        public void APaneShowsWhatItsNameSaysAboutTheSelection(string id, Type paneType, string expected)
        {
            var control = new Control(id);
            // The pane is switched on before the box is selected, so the selection it must
            // describe happens while it is open.
            AddInRibbon.OnSetChecked(control, true);
            Shape box = SelectNewBox("Box");

            var pane = (AnalyticsPane)PridaniaFactory.GetInstance<TaskPaneService>().Pane(true, paneType);
            Assert.That(AddInRibbon.OnGetChecked(control), Is.True);
            Assert.That(pane.PaneText, Does.Contain(string.Format(expected, box.Id, ((Slide)box.Parent).SlideID)));

            AddInRibbon.OnSetChecked(control, false);
            Assert.That(pane.Pane.Visible, Is.False);
        }

        [Test]
        public void DiagnosticSwitchesTurnTheServicesOffAndOn()
        {
            var selectionService = new Control("SelectionServiceEnabled");
            var detectChanges = new Control("DetectChangesEnabled");
            var shapePane = new Control("ShowHideSelectedShapePane");
            PridaniaPptServiceHost host = PridaniaFactory.GetInstance<PridaniaPptServiceHost>();
            AddInRibbon.OnSetChecked(shapePane, true);
            var pane = PridaniaFactory.GetInstance<TaskPaneService>().Pane<SelectedShapePane>();
            try
            {
                AddInRibbon.OnSetChecked(selectionService, false);
                AddInRibbon.OnSetChecked(detectChanges, false);
                SelectNewBox("Unnoticed");

                // One assertion covers each pair: the OR is false only if both services, and below
                // both toggles, are off.
                Assert.That(host.SelectionServiceEnabled || host.DetectChangesEnabled, Is.False);
                Assert.That(AddInRibbon.OnGetChecked(selectionService) || AddInRibbon.OnGetChecked(detectChanges), Is.False);
                Assert.That(pane.PaneText, Does.Not.Contain("Unnoticed"));
            }
            finally
            {
                AddInRibbon.OnSetChecked(selectionService, true);
                AddInRibbon.OnSetChecked(detectChanges, true);
            }

            SelectNewBox("Noticed");
            Assert.That(pane.PaneText, Does.Contain("Noticed"));
            AddInRibbon.OnSetChecked(shapePane, false);
        }

        private static Shape SelectNewBox(string name)
        {
            Shape box = NewSlide().Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 10, 20, 30, 40);
            box.Name = name;
            box.Tags.Add("Kind", "box");
            box.Select();
            return box;
        }
    }
}
