/*
 * Handles six ribbon buttons that export the slides selected in PowerPoint's active window. Each
 * button saves them as a presentation or PDF, copies them to the clipboard, or mails them.
 * OnAction dispatches on the control id, asks the user for a destination or a file name, and
 * passes the answer to PresentationSharer with the matching OutputFormat. PromptSave shows a save
 * dialog and returns null on cancel, while PromptCopy shows an input box. Both suggest a name
 * built from the presentation name, with the selected slide ranges added when only part of the
 * deck is selected, and a timestamp added when the setting asks for it.
 */
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Configuration;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Ppt.Base.UI;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.VisualBasic;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Application = Microsoft.Office.Interop.PowerPoint.Application;

/// <summary>
/// These ids match the cases in OnAction; an id outside them falls through the switch without doing
/// anything.
/// </summary>
[HandlerId("SaveSelectedSlides", "SaveSelectedSlidesAsPdf", "SendSelectedSlides", "SendSelectedSlidesAsPdf",
    "CopySelectedSlidesToClipboard", "CopySelectedSlidesToClipboardAsPdf")]
internal sealed class SaveSelectedSlidesHandler : SelectionChangedHandler
{
    public override bool IsAvailable(IRibbonControl control)
    {
        // Can only be active if multiple slides are selected
        var selection = PridaniaFactory.GetInstance<Application>()?.ActiveWindow?.Selection;
        // Only the selection type is checked, so a single selected slide also enables the button;
        // a missing application, window or selection yields null through the ?. chain and disables
        // it.
        if (selection != null && selection.Type == PpSelectionType.ppSelectionSlides)
        {
            return true;
        }

        return false;
    }

    public override OnActionResult OnAction(IRibbonControl control)
    {
        var app = PridaniaFactory.GetInstance<Application>();
        // If no case matches, nothing runs and EmptyPassed is still returned.
        string result = string.Empty;

        switch (control.Id)
        {
            case "SaveSelectedSlides":
                result = PromptSave();
                // PromptSave signals cancel with null, so only a chosen path continues to the
                // save.
                if (result != null)
                {
                    PresentationSharer.SaveSelectedSlides(app, result, OutputFormat.Presentation, false);
                }
                break;
            case "SaveSelectedSlidesAsPdf":
                // The filter limits the dialog to .pdf files; the plain presentation save passes
                // none and keeps the dialog's default.
                result = PromptSave("PDF-Datei (*.pdf)|*.pdf");
                if (result != null)
                {
                    PresentationSharer.SaveSelectedSlides(app, result, OutputFormat.Pdf, false);
                }
                break;
            case "CopySelectedSlidesToClipboard":
                result = PromptCopy();
                // PromptCopy returns the input box text, and Interaction.InputBox returns an empty
                // string on Cancel, so the action is skipped then and also when the user clears
                // the field.
                if (result != string.Empty)
                {
                    PresentationSharer.CopySelectedSlidesToClipboard(app, result, OutputFormat.Presentation);
                }
                break;
            case "CopySelectedSlidesToClipboardAsPdf":
                result = PromptCopy();
                if (result != string.Empty)
                {
                    PresentationSharer.CopySelectedSlidesToClipboard(app, result, OutputFormat.Pdf);
                }
                break;
            case "SendSelectedSlides":
                result = PromptCopy();
                if (result != string.Empty)
                {
                    PresentationSharer.MailSelectedSlides(app, result, OutputFormat.Presentation);
                }
                break;
            case "SendSelectedSlidesAsPdf":
                result = PromptCopy();
                if (result != string.Empty)
                {
                    PresentationSharer.MailSelectedSlides(app, result, OutputFormat.Pdf);
                }
                break;
        }

        return OnActionResult.EmptyPassed;
    }

    /// <summary>
    /// Asks via save dialog where the selected slides should be saved
    /// </summary>
    /// <returns>Null, if the operation should be aborted, else the chosen output file path</returns>
    private string PromptSave(string filter = null)
    {
        // Ask for configuration
        string filePath = null;

        // Collect input (from presentation or current selection)
        var app = PridaniaFactory.GetInstance<Application>();
        var selectedSlideIndices = app.SelectedSlideIndices();

        using (var saveFileDialog = new SaveFileDialog())
        {
            saveFileDialog.Title = "Präsentationsauswahl speichern...";

            if (filter != null)
            {
                saveFileDialog.Filter = filter;
            }

            // Title
            if (app.ActiveWindow.Selection.SlideRange.Count == app.ActivePresentation.Slides.Count)
            {
                // With every slide selected, the suggested name is the presentation's file name
                // without extension, taken from FullName.
                saveFileDialog.FileName = AddTimeStampOnSmartSlideSelectionName(Path.GetFileNameWithoutExtension(app.ActivePresentation.FullName).ConvertHTMLFileName());
            }
            else
            {
                // With a partial selection, the selected indices are formatted as ranges and
                // appended, and ConvertHTMLFileName is applied to the whole combined text, whereas
                // PromptCopy applies it only to the presentation name.
                saveFileDialog.FileName = AddTimeStampOnSmartSlideSelectionName(Path.GetFileNameWithoutExtension(app.ActivePresentation.Name) + " teilweise für Folien " + IntegerRangeFormatter.FormatRanges(selectedSlideIndices).ConvertHTMLFileName());
            }


            // Destination
            if (app.ActivePresentation.Path == string.Empty)
            {
                // Is hint that presentation has no origina (cons: omit path information for the default personal folder, like glimpsing directly when created as new file)
                saveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
            else if (!app.ActivePresentation.Path.StartsWith(@"http", StringComparison.Ordinal))
            {
                // An unsaved presentation has an empty Path and a web-hosted one has a Path
                // starting with "http"; neither is a usable local folder, so both start in the
                // user's personal documents folder.
                saveFileDialog.InitialDirectory = app.ActivePresentation.Path;
            }
            else
            {
                saveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }

            // Cancelling the dialog leaves filePath null, which OnAction treats as abort.
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                filePath = saveFileDialog.FileName;
            }
        }

        return filePath;
    }

    /// <summary>
    /// Asks via input box for the file name of the selected slides
    /// </summary>
    /// <returns>Empty, if the operation should be aborted, else the entered file name</returns>
    private string PromptCopy()
    {
        // Ask for configuration
        string filePath = null;

        // Collect input (from presentation or current selection)
        var app = PridaniaFactory.GetInstance<Application>();
        var selectedSlideIndices = app.SelectedSlideIndices();

        // Title
        if (app.ActiveWindow.Selection.SlideRange.Count == app.ActivePresentation.Slides.Count)
        {
            filePath = Interaction.InputBox("Geben Sie hier Ihren Dateinamen an", "Kopieren des Folienbereichs",
            AddTimeStampOnSmartSlideSelectionName(Path.GetFileNameWithoutExtension(app.ActivePresentation.FullName).ConvertHTMLFileName()));
        }
        else
        {
            filePath = Interaction.InputBox("Geben Sie hier Ihren Dateinamen an", "Kopieren des Folienbereichs",
            AddTimeStampOnSmartSlideSelectionName(Path.GetFileNameWithoutExtension(app.ActivePresentation.Name).ConvertHTMLFileName() + " teilweise für Folien " + IntegerRangeFormatter.FormatRanges(selectedSlideIndices)));
        }

        return filePath;
    }

    private string AddTimeStampOnSmartSlideSelectionName(string title)
    {
        // The setting is read on each call, so a change applies to the next prompt; when it is on,
        // the ISO 8601 timestamp is appended after a single space.
        bool addTimeStampOnSelection = PridaniaFactory.GetInstance<Settings>().IsSmartSlideSelectionAddTimeStamp.Value;
        if (addTimeStampOnSelection == false)
            return title;
        else
            return title + " " + DateTimeExtensions.GetISO8601Timestamp();
    }
}
