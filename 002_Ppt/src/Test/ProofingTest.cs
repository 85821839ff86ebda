using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using NUnit.Framework;
using static Pridania.Miriro.Ppt.Test.PowerPointAddIn;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace Pridania.Miriro.Ppt.Test
{
    public class ProofingTest
    {
        private static readonly Control DropDown = new Control("spellCheckDropDown");

        /// <summary>
        /// The texts are a text box, two rectangles that end up grouped, and two table cells. The
        /// language must therefore reach grouped shapes and table cells, not just top-level shapes.
        /// </summary>
        private static Shape[] Texts(Slide slide)
        {
            Shape box = slide.Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 10, 10, 100, 20);
            Shape first = slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 10, 50, 50, 20);
            Shape second = slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 70, 50, 50, 20);
            slide.Shapes.Range(new[] { first.Name, second.Name }).Group();
            Shape table = slide.Shapes.AddTable(2, 2);
            return new[] { box, first, second, table.Table.Cell(1, 1).Shape, table.Table.Cell(2, 2).Shape };
        }

        private static MsoLanguageID[] Languages(IEnumerable<Shape> shapes)
        {
            // With Distinct, a single-element result means every text carries the same language.
            return shapes.Select(a => a.TextFrame2.TextRange.LanguageID).Distinct().ToArray();
        }

        private static void Choose(string language)
        {
            // Looks the item up by its label. First throws if no item has that exact label, so a
            // renamed language fails the test here.
            int index = Enumerable.Range(0, AddInRibbon.OnGetItemCount(DropDown)).First(i => AddInRibbon.OnGetItemLabel(DropDown, i) == language);
            AddInRibbon.DDOnAction(DropDown, string.Empty, index);
        }

        [Test]
        public void TheChosenLanguageGoesOnEveryTextOfTheSlideOrPresentation()
        {
            // The other slide is made first and the second slide is selected last. A slide-wide
            // action must leave the other slide alone.
            Slide other = NewSlide();
            Shape[] otherTexts = Texts(other);
            Slide slide = NewSlide();
            Shape[] texts = Texts(slide);
            var ribbonUI = new RibbonUI();
            // Hands the ribbon the recording RibbonUI, whose InvalidateControl calls are checked
            // after Choose.
            AddInRibbon.Ribbon_Load(ribbonUI);

            // nothing chosen yet: the buttons are off and leave the texts as they are
            AddInRibbon.proofingLanguage = default(MsoLanguageID);
            Assert.That(AddInRibbon.OnGetEnabled(new Control("masterSpellCheckPresentation")), Is.False);
            texts[0].TextFrame2.TextRange.LanguageID = MsoLanguageID.msoLanguageIDEnglishUS;
            AddInRibbon.OnAction(new Control("masterSpellCheckSlide"));
            Assert.That(texts[0].TextFrame2.TextRange.LanguageID, Is.EqualTo(MsoLanguageID.msoLanguageIDEnglishUS));

            Choose("German – Germany");
            Assert.That(ribbonUI.Invalidated, Is.SupersetOf(new[] { "masterSpellCheckPresentation", "masterSpellCheckSlide" }));
            Assert.That(AddInRibbon.OnGetEnabled(new Control("masterSpellCheckSlide")), Is.True);
            AddInRibbon.OnAction(new Control("masterSpellCheckSlide"));
            Assert.That(Languages(texts), Is.EqualTo(new[] { MsoLanguageID.msoLanguageIDGerman }));
            // Is.Not.Contains, not equality: the other slide's texts keep whatever language they
            // were created with.
            Assert.That(Languages(otherTexts), Is.Not.Contains(MsoLanguageID.msoLanguageIDGerman));

            Choose("French");
            AddInRibbon.OnAction(new Control("masterSpellCheckPresentation"));
            // After the presentation-wide action, both slides' texts hold only French.
            Assert.That(Languages(texts.Concat(otherTexts)), Is.EqualTo(new[] { MsoLanguageID.msoLanguageIDFrench }));

            // "do not check spelling" is a choice too
            Choose("None (Do Not Check Spelling)");
            Assert.That(AddInRibbon.OnGetEnabled(new Control("masterSpellCheckSlide")), Is.True);
            AddInRibbon.OnAction(new Control("masterSpellCheckSlide"));
            Assert.That(Languages(texts), Is.EqualTo(new[] { MsoLanguageID.msoLanguageIDNoProofing }));
        }

        /// <summary>
        /// Only InvalidateControl is recorded. A full Invalidate or ActivateTab leaves no trace in
        /// Invalidated.
        /// </summary>
        private sealed class RibbonUI : IRibbonUI
        {
            public List<string> Invalidated { get; } = new List<string>();

            public void Invalidate()
            {
            }

            public void InvalidateControl(string ControlID)
            {
                Invalidated.Add(ControlID);
            }

            public void ActivateTab(string ControlID)
            {
            }
        }
    }
}
