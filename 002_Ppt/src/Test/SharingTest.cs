/*
 * Before each test, a fresh temporary folder gets a saved four-slide deck with slides 1, 2 and 4
 * selected. The tests then check that the sharing paths write exactly those slides: saving goes
 * through the ribbon, with a timer answering the save dialog, while mailing and copying go through
 * PresentationSharer. A written presentation is reopened and its slides' N tags are compared with
 * 1, 2, 4, which checks both which slides were taken and their order.
 */
using System.IO;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using NUnit.Framework;
using Pridania.Miriro.Common;
using static Pridania.Miriro.Ppt.Test.PowerPointAddIn;
using Outlook = Microsoft.Office.Interop.Outlook;
using WF = System.Windows.Forms;

namespace Pridania.Miriro.Ppt.Test
{
    /// <summary>
    /// SaveSelectedSlides* through the ribbon (the save dialog answered with its proposal); Send* and Copy* ask for
    /// the file name with Microsoft.VisualBasic's InputBox, which Mono lacks, so their tests start at PresentationSharer.
    /// </summary>
    public class SharingTest
    {
        private Presentation _presentation;
        private string _folder;

        [SetUp]
        public void ThreeSlidesTwoSelected()
        {
            // A random folder per test keeps earlier runs out of it, so the file written by the
            // save is the only one besides deck.pptx, as the Single call in the save test
            // requires.
            _folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            _presentation = PowerPoint.Presentations.Add();
            for (int i = 1; i <= 4; i++)
            {
                // The N tag keeps each slide's original number, so a written copy can be matched
                // to its source slides even after they have been renumbered from 1.
                _presentation.Slides.Add(i, PpSlideLayout.ppLayoutBlank).Tags.Add("N", i.ToString());
            }
            _presentation.SaveAs(Path.Combine(_folder, "deck.pptx"));
            // The selection leaves a gap (slide 3), which is why the expected file name reads
            // "1-2, 4": a run plus a lone slide.
            _presentation.Slides.Range(new[] { 1, 2, 4 }).Select();
        }

        [TearDown]
        public void Close()
        {
            _presentation.Close();
        }

        [TestCase("SaveSelectedSlides", ".pptx")]
        [TestCase("SaveSelectedSlidesAsPdf", ".pdf")]
        public void SaveWritesTheSelectedSlidesToTheFileTheDialogNames(string id, string extension)
        {
            Assert.That(AddInRibbon.OnGetEnabled(new Control(id)), Is.True);
            // The timer must be running before OnAction, because OnAction blocks in the modal save
            // dialog until the timer presses its accept button.
            AnswerNextDialog();
            AddInRibbon.OnAction(new Control(id));

            // Single fails if the save wrote no file or more than one.
            string file = Directory.GetFiles(_folder).Single(f => Path.GetFileName(f) != "deck.pptx");
            Assert.That(Path.GetFileName(file), Does.StartWith("deck teilweise für Folien 1-2, 4 ").And.EndWith(extension));
            // A PDF can't be reopened as a presentation, so it is checked by name only.
            if (extension == ".pptx")
            {
                AssertHoldsTheSelectedSlides(file);
            }
        }

        [Test]
        public void SendAttachesTheSelectedSlidesToANewMail()
        {
            PresentationSharer.MailSelectedSlides(PowerPoint, "shared slides", OutputFormat.Pdf);

            // The mail is taken as the last item in the CreatedItems list of a new Outlook
            // Application.
            var mail = (Outlook.MailItem)new Outlook.Application().CreatedItems.Last();
            Assert.That(mail.Subject, Is.EqualTo("shared slides"));
            // Displayed being true means the mail was opened for the user to send, not sent.
            Assert.That(mail.Displayed, Is.True);
            Assert.That(mail.Attachments.Item(1).FileName, Is.EqualTo("shared slides.pdf"));
            Assert.That(File.Exists(mail.Attachments.Item(1).PathName));
        }

        [Test]
        public void CopyPutsTheSelectedSlidesOnTheClipboardAsAFile()
        {
            PresentationSharer.CopySelectedSlidesToClipboard(PowerPoint, "copied slides", OutputFormat.Presentation);

            string file = WF.Clipboard.GetFileDropList().Cast<string>().Single();
            // The clipboard holds one file path: the given name plus the format's extension, in
            // the temp folder.
            Assert.That(file, Is.EqualTo(Path.Combine(Path.GetTempPath(), "copied slides.pptx")));
            AssertHoldsTheSelectedSlides(file);
        }

        [Test]
        public void SharingNeedsSelectedSlides()
        {
            // Selecting a shape makes the selection shapes rather than slides, which is what
            // disables the command.
            _presentation.Slides[1].Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 0, 0, 10, 10).Select();

            Assert.That(AddInRibbon.OnGetEnabled(new Control("SendSelectedSlides")), Is.False);
        }

        /// <summary>
        /// Presses the accept button of the next modal dialog, as a user taking its proposal would.
        /// </summary>
        internal static void AnswerNextDialog()
        {
            // The tick polls every 100 ms. It runs on the UI thread's message loop, which the
            // modal dialog keeps pumping while it waits.
            var timer = new WF.Timer { Interval = 100 };
            timer.Tick += (sender, args) =>
            {
                WF.Form dialog = WF.Application.OpenForms.Cast<WF.Form>().FirstOrDefault(f => f.Modal && f.AcceptButton != null);
                if (dialog != null)
                {
                    // Disposing the timer first stops further ticks, so a dialog found this way is
                    // clicked only once.
                    timer.Dispose();
                    dialog.AcceptButton.PerformClick();
                }
            };
            timer.Start();
        }

        private static void AssertHoldsTheSelectedSlides(string file)
        {
            // Opened read-only, not untitled and without a window, so the check does not change
            // the active window.
            Presentation written = PowerPoint.Presentations.Open(file, MsoTriState.msoTrue, MsoTriState.msoFalse, MsoTriState.msoFalse);
            Assert.That(written.Slides.Cast<Slide>().Select(s => s.Tags["N"]), Is.EqualTo(new[] { "1", "2", "4" }));
            written.Close();
        }
    }
}
