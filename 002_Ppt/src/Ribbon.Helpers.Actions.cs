/*
 * Wires two ribbon handlers to PowerPoint shape commands. FitBoxOverlayHandler maps each pressed
 * control id to one of two ShapeSelectionTools calls on the current application, then records an
 * undo entry. SmartSelectShapesHandler keeps three check-box flags as instance state: SetChecked
 * writes them, GetChecked reads them back for the ribbon, and OnAction passes all three to
 * ShapeSelector.SelectMatchingShapes when the main button is pressed.
 */
using Microsoft.Office.Interop.PowerPoint;
using Application = Microsoft.Office.Interop.PowerPoint.Application;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Ppt;
using Pridania.Miriro.Ppt.Base.UI;
using Pridania.Miriro.Ppt.Model;

/// <summary>
/// The ids listed here are the ones OnAction switches over; an id added here without a matching
/// case reaches no tool call and only logs an undo entry.
/// </summary>
[HandlerId(
    "addFitBox",
    "transparentOverlay",
    "addFitBoxContextShape",
    "transparentOverlayContextShape",
    "addFitBoxContextShapeFreeform",
    "transparentOverlayContextShapeFreeform",
    "addFitBoxContextGraphic",
    "transparentOverlayContextGraphic",
    "addFitBoxContextGroup",
    "transparentOverlayContextGroup",
    "addFitBoxText",
    "transparentOverlayText",
    "addFitBoxTextEdit",
    "transparentOverlayTextEdit",
    "addFitBoxTable",
    "transparentOverlayTable",
    "addFitBoxTableWhole",
    "transparentOverlayTableWhole",
    "addFitBoxPicture",
    "transparentOverlayPicture"
)]
internal sealed class FitBoxOverlayHandler : SelectionChangedHandler
{
    public override bool IsAvailable(Microsoft.Office.Core.IRibbonControl e)
    {
        // Always enabled, whatever the selection is, unlike SmartSelectShapesHandler, which needs
        // shapes to be selected.
        return true;
    }

    public override OnActionResult OnAction(Microsoft.Office.Core.IRibbonControl e)
    {
        var application = PridaniaFactory.GetInstance<Application>();

        // The ids come in pairs, one AddFitBox and one TransparentOverlay variant for each ribbon
        // context; the context does not change the call made, only which of the two tools runs.
        switch (e.Id)
        {
            case Ids.Id.AddFitBox:
            case Ids.Id.AddFitBoxText:
            case Ids.Id.AddFitBoxContextShape:
            case Ids.Id.AddFitBoxContextShapeFreeform:
            case Ids.Id.AddFitBoxContextGraphic:
            case Ids.Id.AddFitBoxContextGroup:
            case Ids.Id.AddFitBoxTextEdit:
            case Ids.Id.AddFitBoxTableWhole:
            case Ids.Id.AddFitBoxTable:
            case Ids.Id.AddFitBoxPicture:
                ShapeSelectionTools.DrawSelectionOutline(application);
                break;
            case Ids.Id.TransparentOverlay:
            case Ids.Id.TransparentOverlayText:
            case Ids.Id.TransparentOverlayContextShape:
            case Ids.Id.TransparentOverlayContextShapeFreeform:
            case Ids.Id.TransparentOverlayContextGraphic:
            case Ids.Id.TransparentOverlayContextGroup:
            case Ids.Id.TransparentOverlayTextEdit:
            case Ids.Id.TransparentOverlayTableWhole:
            case Ids.Id.TransparentOverlayTable:
            case Ids.Id.TransparentOverlayPicture:
                ShapeSelectionTools.AddWhiteBackdrop(application);
                break;
        }

        // Runs for every id, including ids that match no case, and only after the shape tool has
        // returned.
        application.NewUndoEntryLog("UI");

        return OnActionResult.EmptyPassed;
    }
}

[HandlerId(
    "smartSelectShapes",
    "smartSelectShapesColor",
    "smartSelectShapesBorder",
    "smartSelectShapesSize"
)]
internal sealed class SmartSelectShapesHandler : SelectionChangedHandler
{
    /// <summary>
    /// The flags live on this handler instance and keep their values between clicks; colour
    /// matching starts on, border and size start off.
    /// </summary>
    private bool _checkColor = true;
    private bool _checkBorder;
    private bool _checkSize;


    public override bool IsAvailable(Microsoft.Office.Core.IRibbonControl e)
    {
        // Any null in the chain, such as no active window, gives a null selection, so the command
        // is disabled rather than throwing.
        var selection = PridaniaFactory.GetInstance<Application>()?.ActiveWindow?.Selection;
        return selection != null
               && selection.Type == PpSelectionType.ppSelectionShapes;
    }

    public override bool GetChecked(Microsoft.Office.Core.IRibbonControl e)
    {
        // Ids other than the three toggles, including the main SmartSelectShapes button, report
        // unchecked.
        switch (e.Id)
        {
            case Ids.Id.SmartSelectShapesColor:
                return _checkColor;
            case Ids.Id.SmartSelectShapesBorder:
                return _checkBorder;
            case Ids.Id.SmartSelectShapesSize:
                return _checkSize;
        }

        return false;
    }

    public override OnActionResult OnAction(Microsoft.Office.Core.IRibbonControl e)
    {
        var application = PridaniaFactory.GetInstance<Application>();

        // The toggle ids also arrive here but do nothing; their state changes come only through
        // SetChecked.
        if (e.Id == Ids.Id.SmartSelectShapes)
        {
            ShapeSelector.SelectMatchingShapes(application, _checkColor, _checkBorder, _checkSize);
        }

        return OnActionResult.EmptyPassed;
    }

    public override void SetChecked(Microsoft.Office.Core.IRibbonControl e, bool isChecked)
    {
        // Ids other than the three toggles leave every flag unchanged.
        switch (e.Id)
        {
            case Ids.Id.SmartSelectShapesColor:
                _checkColor = isChecked;
                break;
            case Ids.Id.SmartSelectShapesBorder:
                _checkBorder = isChecked;
                break;
            case Ids.Id.SmartSelectShapesSize:
                _checkSize = isChecked;
                break;
        }
    }
}
