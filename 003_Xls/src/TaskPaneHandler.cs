/*
 * Links a ribbon toggle control to the task pane of type T, which it gets from TaskPaneService.
 * The pressed state reads the pane's visibility, and toggling the control sets it. Any change in
 * visibility invalidates the handler's controls, so Office asks for their pressed state again.
 */
using System;
using Microsoft.Office.Core;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Model;
using Pridania.Miriro.Common.Utils;
using Pridania.Miriro.Xls.Base.Panes;
using Pridania.Miriro.Xls.Base.UI;

/// <summary>
/// Base task pane ribbon handler.
/// </summary>
internal abstract class TaskPaneHandler<T> : RibbonHandlerBase where T : IPridaniaTaskPane
{
    internal TaskPaneHandler()
    {
        // The virtual GetTaskPane runs here, inside the base constructor, before the body of any
        // derived constructor.
        GetTaskPane().Pane.VisibleChanged += OnPaneVisibleChanged;
    }

    /// <inheritdoc />
    internal override OnActionResult OnAction(IRibbonControl control)
    {
        return OnActionResult.EmptyPassed;
    }

    /// <summary>
    /// Get task pane handled by this handler.
    /// </summary>
    /// <returns>Task pane instance.</returns>
    protected virtual T GetTaskPane()
    {
        return PridaniaFactory.GetInstance<TaskPaneService>().Pane<T>(true);
    }

    /// <inheritdoc />
    internal override bool GetPressed(IRibbonControl control)
    {
        var taskPane = GetTaskPane();
        if (taskPane != null)
        {
            return taskPane.Pane.Visible;
        }

        return base.GetPressed(control);
    }

    /// <inheritdoc />
    internal override void OnToggle(IRibbonControl control, bool pressed)
    {
        var taskPane = GetTaskPane();
        if (taskPane != null)
        {
            taskPane.Pane.Visible = pressed;
            return;
        }

        base.OnToggle(control, pressed);
    }

    private void OnPaneVisibleChanged(object sender, EventArgs e)
    {
        Execute.Call(InvalidateControls, Execute.CatchMode.Log);
    }

    private void InvalidateControls()
    {
        foreach (var controlId in GetControlIds())
        {
            // Invalidating the control makes Office call its callbacks again, GetPressed among
            // them, so the button follows the pane.
            PridaniaFactory.GetInstance<Ribbon>().RibbonUI.InvalidateControl(controlId);
        }
    }
}
