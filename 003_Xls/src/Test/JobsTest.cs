using System.IO;
using System.Linq;
using Microsoft.Office.Interop.Excel;
using NUnit.Framework;
using Outlook = Microsoft.Office.Interop.Outlook;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace Pridania.Miriro.Xls.Test
{
    public class JobsTest
    {
        [Test]
        public void ApplyDataValidationSetsTheNamedListOnTheSelection()
        {
            var sheet = ExcelAddIn.Sheet(new object[] { "Region", "Sales" }, new object[] { "North", 1 });
            // the whole column, as Excel addresses it ("$A:$A")
            sheet.Range["A:A"].Select();
            // The id is "_" followed by the handler name, then "_", then the range name. The
            // handler is found by the part up to the name.
            var control = new ExcelAddIn.Control("_ApplyDataValidation_Region_Dynamic_Range_List");

            ExcelAddIn.Ribbon.OnAction(control);

            // A3 lies below the two data rows, yet it is inside the selected column.
            var validation = sheet.Range["A3"].Validation;
            Assert.That(validation.Type, Is.EqualTo(XlDVType.xlValidateList));
            Assert.That(validation.Formula1, Is.EqualTo("=Region_Dynamic_Range_List"));
            Assert.That(sheet.Range["A1"].Validation.Type, Is.Not.EqualTo(XlDVType.xlValidateList), "the header keeps its value");
        }

        [Test]
        public void CreateNamesNamesEachHeaderColumnOnceTheUserSaysYes()
        {
            var sheet = ExcelAddIn.Sheet(new object[] { "Region", "Net (EUR)" }, new object[] { "North", 1 });
            // Message boxes are modal and block OnAction. This timer ticks through the dialog's
            // message loop and clicks the leftmost button every 100 ms.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (sender, args) =>
            {
                // the user answers each message box with its first button: Yes, then OK
                var dialog = System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().FirstOrDefault(f => f.Modal);
                dialog?.Controls.OfType<System.Windows.Forms.Button>().OrderBy(b => b.Left).FirstOrDefault()?.PerformClick();
            };
            timer.Start();

            ExcelAddIn.Ribbon.OnAction(new ExcelAddIn.Control("createNames"));
            // The timer is disposed right after OnAction so that it cannot click dialogs in later
            // tests.
            timer.Dispose();

            var names = sheet.Application.ActiveWorkbook.Names.Cast<Name>().Select(n => n.Name).ToList();
            // Characters other than letters and digits are dropped from a header, so "Net (EUR)"
            // becomes "NetEUR". Each header gets a _List name and an _Extended name.
            Assert.That(names, Is.SupersetOf(new[] { "Region_Dynamic_Range_List", "Region_Dynamic_Range_Extended", "NetEUR_Dynamic_Range_List", "NetEUR_Dynamic_Range_Extended" }));
        }

        [Test]
        public void RenderingHandsTheSheetsRowsToThePowerPointAddIn()
        {
            ExcelAddIn.Sheet(new object[] { "Region", "Sales" }, new object[] { "North", 120 }, new object[] { "South", 80 });
            var tableDesigner = new TableDesignerService();
            // A fake automation object is registered under the PowerPoint add-in's ProgId, so the
            // launcher finds it as if that add-in were running.
            new Microsoft.Office.Interop.PowerPoint.Application().COMAddIns.Add(new Microsoft.Office.Core.COMAddIn("Pridania.Miriro.Ppt", () => tableDesigner));
            var data = new ExcelDataReader().ReadActiveSheet(Components.TemplateTooling.Model.IndicesType.ByFilter, 100);

            new PowerPointAddInLauncher().RunDataAction(data.DataResult2, data.Origin, null);

            Assert.That(tableDesigner.Data.Headers.Select(h => h.DisplayValue), Is.EqualTo(new[] { "Region", "Sales" }));
            // Numbers arrive as display text, so 120 becomes "120".
            Assert.That(tableDesigner.Data.Items.Select(i => i.DisplayValue), Is.SupersetOf(new[] { "North", "South", "120", "80" }));
        }

        [Test]
        public void ReadingASheetOfOneColumnOrOfItsHeadlineOnly()
        {
            ExcelAddIn.Sheet(new object[] { "Region" }, new object[] { "North" }, new object[] { "South" });
            var data = new ExcelDataReader().ReadActiveSheet(Components.TemplateTooling.Model.IndicesType.ByFilter, 100);
            Assert.That(data.DataResult2.Headers.Select(h => h.DisplayValue), Is.EqualTo(new[] { "Region" }));
            Assert.That(data.DataResult2.Items.Select(i => i.DisplayValue), Is.SupersetOf(new[] { "North", "South" }));

            // a saved workbook's sheet records where its data comes from
            ExcelAddIn.Excel.ActiveWorkbook.SaveAs(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xlsx"));
            // A sheet with only its headline still gives its headers.
            ExcelAddIn.Sheet(new object[] { "Region", "Sales" });
            data = new ExcelDataReader().ReadActiveSheet(Components.TemplateTooling.Model.IndicesType.ByFilter, 100);
            Assert.That(data.DataResult2.Headers.Select(h => h.DisplayValue), Is.EqualTo(new[] { "Region", "Sales" }));
            Assert.That(data.Origin, Does.Contain("<SheetName>"));
        }

        [Test]
        public void ReportManagerFillsACopyOfThePowerPointSlideForEachRow()
        {
            ExcelAddIn.Sheet(new object[] { "Name", "City" }, new object[] { "Ann", "Linz" }, new object[] { "Bob", "Graz" });
            var powerPoint = new PowerPoint.Application();
            var slide = powerPoint.Presentations.Add().Slides.Add(1, PowerPoint.PpSlideLayout.ppLayoutBlank);
            // The literal "a > b" checks that text outside the <...> fields is kept while the
            // fields are filled.
            slide.Shapes.AddTextbox(Microsoft.Office.Core.MsoTextOrientation.msoTextOrientationHorizontal, 0, 0, 200, 50).TextFrame.TextRange.Text = "a > b: <Name> in <City>";
            powerPoint.ActiveWindow.View.GotoSlide(1);

            ExcelAddIn.Ribbon.OnAction(new ExcelAddIn.Control("ReportManager"));

            var texts = powerPoint.ActivePresentation.Slides.Cast<PowerPoint.Slide>().Select(s => s.Shapes[1].TextFrame.TextRange.Text);
            // A superset is used because the source slide stays alongside one filled copy per row.
            Assert.That(texts, Is.SupersetOf(new[] { "a > b: Ann in Linz", "a > b: Bob in Graz" }));
        }

        /// <summary>
        /// What the PowerPoint add-in's automation object receives (the Excel add-in calls it late bound).
        /// </summary>
        public sealed class TableDesignerService
        {
            public Common.Contribution.Models.DataResult2 Data { get; private set; }

            /// <summary>
            /// The parameters match what the launcher passes late bound. Only the data is kept.
            /// </summary>
            public void CreateNewGrid(Common.Contribution.Models.DataResult2 data, object status, string name) => Data = data;
        }

        [Test]
        public void CopyToClipboardSavesACopyOfTheWorkbook()
        {
            var workbook = ExcelAddIn.Excel.ActiveWorkbook;
            // The copy is named after the workbook in the temp folder. Deleting it first keeps a
            // file from an earlier run from passing the test; File.Delete does not throw when the
            // file is missing.
            string copy = Path.GetTempPath() + workbook.Name + ".xlsx";
            File.Delete(copy);

            ExcelAddIn.Ribbon.OnAction(new ExcelAddIn.Control("copyToClipboard"));

            Assert.That(File.Exists(copy));
        }

        [Test]
        public void MiriroSendMailWritesTheMailTheSheetLists()
        {
            var sheet = ExcelAddIn.Sheet(
                new object[] { "MailName", "Art", "Name", "Value" },
                new object[] { "Report", "to", "", "boss@example.com" },
                new object[] { "Report", "subject", "", "Monthly report" },
                new object[] { "Other", "to", "", "nobody@example.com" });
            // The sheet must be named ExcelMails. Rows are picked by MailName, so the "Other" row
            // must not reach the mail.
            sheet.Name = "ExcelMails";

            ((Common.Service.OLE.IExternalCalls)((Microsoft.VisualStudio.Tools.Applications.Runtime.IEntryPoint)ExcelAddIn.AddIn).RequestComAddInAutomationService()).MiriroSendMail("Report");

            var mail = (Outlook.MailItem)new Outlook.Application().CreatedItems.Last();
            // EndWith is used because To may hold more than this one recipient.
            Assert.That(mail.To, Does.EndWith("boss@example.com").And.Not.Contains("nobody"));
            Assert.That(mail.Subject, Is.EqualTo("Monthly report"));
        }

        [Test]
        public void ErrorReportMailsTheLogFolder()
        {
            ExcelAddIn.Ribbon.OnSendErrorReport(new ExcelAddIn.Control("SendErrorReport"));

            var mail = (Outlook.MailItem)new Outlook.Application().CreatedItems.Last();
            Assert.That(mail.Subject, Does.StartWith("Logs"));
            Assert.That(mail.Attachments.Count, Is.EqualTo(1));
        }
    }
}
