using System;
using Pridania.Miriro.Common;
using Microsoft.Office.Interop.Excel;

/// <summary>
/// Watches the active workbook and notifies about its changes.
/// </summary>
internal sealed partial class WorkbookWatcher : IDisposable
{
    /// <summary>
    /// Currently watched workbook.
    /// </summary>
    private Workbook _mWorkbook;

    /// <summary>
    /// Handlers called when the watched workbook changes.
    /// </summary>
    private Action _mWorkbookChanged;

    /// <summary>
    /// Register handler called when the watched workbook changes.
    /// </summary>
    /// <param name="handler">Handler to register.</param>
    public void AddWorkbookChangedHandler(Action handler)
    {
        _mWorkbookChanged += handler;
    }

    /// <summary>
    /// Unregister handler called when the watched workbook changes.
    /// </summary>
    /// <param name="handler">Handler to unregister.</param>
    public void RemoveWorkbookChangedHandler(Action handler)
    {
        _mWorkbookChanged -= handler;
    }

    /// <summary>
    /// Check whether any workbook is watched.
    /// </summary>
    /// <returns><c>true</c> if a workbook is watched, otherwise <c>false</c>.</returns>
    public bool HasWorkbook()
    {
        return _mWorkbook != null;
    }

    /// <summary>
    /// Get watched workbook.
    /// </summary>
    /// <returns>Watched workbook or <c>null</c>.</returns>
    public Workbook GetWorkbook()
    {
        Workbook workbook = null;
        if (HasWorkbook())
        {
            workbook = _mWorkbook;
        }

        return workbook;
    }

    private void SetWorkbook(Workbook workbook)
    {
        _mWorkbook = workbook;
        // Handlers fire on every set, including a repeat of the same workbook and null.
        _mWorkbookChanged?.Invoke();
    }

    private void RefreshActiveWorkbook()
    {
        var application = PridaniaFactory.GetInstance<Application>();
        // With no workbooks open, null is set explicitly instead of reading ActiveWorkbook.
        if (application.Workbooks.Count > 0)
        {
            SetWorkbook(application.ActiveWorkbook);
            return;
        }

        SetWorkbook(null);
    }

    private void OnWorkbookDeactivated(Workbook workbook)
    {
        // The active workbook is read when the queued call runs, not now; the workbook argument is
        // ignored.
        PridaniaFactory.GetInstance<DeferredInvoker>().QueueCall(RefreshActiveWorkbook);
    }

    private void OnWorkbookActivated(Workbook workbook)
    {
        // Activation sets the given workbook immediately, without deferral.
        SetWorkbook(workbook);
    }
}
