/*
 * Checks the licence gate on the ribbon by putting a newly made LicenceIntegrity in place of the
 * registered one for the test and restoring the original in finally, since every test shares one
 * start.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using NUnit.Framework;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.License;
using static Pridania.Miriro.Ppt.Test.PowerPointAddIn;

namespace Pridania.Miriro.Ppt.Test
{
    public class LicenceGateTest
    {
        [Test]
        public void WithoutALicenceOnlyAlwaysOnHandlersAnswer()
        {
            Slide slide = NewSlide();
            slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 100, 100, 50, 50).Select();
            var fitBox = new Control("addFitBox");
            Assert.That(AddInRibbon.OnGetEnabled(fitBox), Is.True);

            LicenceIntegrity licence = PridaniaFactory.GetInstance<LicenceIntegrity>();
            // From here the gated handlers refuse, while the [AlwaysOn] one still answers.
            PridaniaFactory.SetInstance(new LicenceIntegrity());
            try
            {
                AddInRibbon.OnAction(fitBox);

                Assert.That(slide.Shapes.Count, Is.EqualTo(2), "the title and the rectangle, no outline");
                Assert.That(AddInRibbon.OnGetEnabled(fitBox), Is.False);
                Assert.That(AddInRibbon.OnGetEnabled(new Control("Error")), Is.True, "[AlwaysOn]");
            }
            finally
            {
                PridaniaFactory.SetInstance(licence);
            }
        }
    }
}
