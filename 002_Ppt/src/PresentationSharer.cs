using System.Collections.Specialized;
using System.IO;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Common.Service;

/// <summary>
/// Shares the selected slides of the active presentation as a file of their own: saved, mailed or copied to the clipboard.
/// </summary>
internal static class PresentationSharer
{
    /// <summary>
    /// Writes the selected slides to a new presentation or PDF file at <paramref name="filePath"/>;
    /// with <paramref name="keepOpen"/> the new presentation stays open in PowerPoint.
    /// </summary>
    public static void SaveSelectedSlides(Application app, string filePath, OutputFormat format, bool keepOpen)
    {
        var selected = app.SelectedSlideIndices();
        string copyPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".pptx");
        app.ActivePresentation.SaveCopyAs(copyPath);
        Presentation copy = app.Presentations.Open(copyPath, MsoTriState.msoFalse, MsoTriState.msoFalse, keepOpen ? MsoTriState.msoTrue : MsoTriState.msoFalse);
        copy.ReducePresentationToSlideIndices(selected);
        copy.SaveAs(filePath, format == OutputFormat.Pdf ? PpSaveAsFileType.ppSaveAsPDF : PpSaveAsFileType.ppSaveAsDefault);
        if (!keepOpen)
        {
            copy.Close();
        }
        File.Delete(copyPath);
    }

    /// <summary>
    /// Writes the selected slides to a file named <paramref name="fileName"/> in the temporary folder and puts it on the clipboard as a file.
    /// </summary>
    public static void CopySelectedSlidesToClipboard(Application app, string fileName, OutputFormat format)
    {
        string filePath = SaveToTemp(app, fileName, format);
        System.Windows.Forms.Clipboard.SetFileDropList(new StringCollection { filePath });
    }

    /// <summary>
    /// Writes the selected slides to a file named <paramref name="fileName"/> in the temporary folder and attaches it to a new mail.
    /// </summary>
    public static void MailSelectedSlides(Application app, string fileName, OutputFormat format)
    {
        var message = new MailClientService.MailMessage { Subject = fileName };
        message.Attachments.Add(SaveToTemp(app, fileName, format));
        PridaniaFactory.GetInstance<MailClientService>().CreateMail(message);
    }

    private static string SaveToTemp(Application app, string fileName, OutputFormat format)
    {
        string filePath = Path.Combine(Path.GetTempPath(), fileName + (format == OutputFormat.Pdf ? ".pdf" : ".pptx"));
        SaveSelectedSlides(app, filePath, format, false);
        return filePath;
    }
}
