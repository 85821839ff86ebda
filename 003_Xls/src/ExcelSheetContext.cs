using System;
using Pridania.Miriro.Common;
using Microsoft.Office.Interop.Excel;
using Application = Microsoft.Office.Interop.Excel.Application;

/// <summary>
/// Provides the active sheet, cell and selection and notifies about selection changes.
/// </summary>
internal sealed class ExcelSheetContext : IDisposable
{
    /// <summary>
    /// Handlers called after selection or workbook changes.
    /// </summary>
    private Action<object, Range> _mSelectionChanged;

    /// <summary>
    /// Tracks whether this instance is subscribed to the watcher and to Excel, so each subscription
    /// is made at most once.
    /// </summary>
    private bool _mRegistered = false;

    /// <summary>
    /// Register for event on after sheet selection or workbook changes.
    /// </summary>
    /// <param name="handler">Handler to register for event.</param>
    public void RegisterSelectionHandler(Action<object, Range> handler)
    {
        // Every add or remove re-evaluates the subscription.
        _mSelectionChanged = _mSelectionChanged + handler;
        UpdateRegistration(false);
    }

    /// <summary>
    /// Unregister event registration of sheet selection or workbook changes.
    /// </summary>
    /// <param name="handler">Handler for unregister.</param>
    public void UnregisterSelectionHandler(Action<object, Range> handler)
    {
        // Removing the last handler leaves the delegate null, which triggers unsubscription.
        _mSelectionChanged = _mSelectionChanged - handler;
        UpdateRegistration(false);
    }

    /// <summary>
    /// Excel application's active sheet.
    /// </summary>
    /// <returns>Active worksheet of Excel application.</returns>
    public Worksheet GetActiveSheet()
    {
        // The cast yields null when the active sheet is not a worksheet.
        return PridaniaFactory.GetInstance<Application>().ActiveSheet as Worksheet;
    }

    /// <summary>
    /// Excel application's active sheet's active cell.
    /// </summary>
    /// <returns>Active cell of active sheet of Excel application.</returns>
    public Range GetActiveCell()
    {
        return PridaniaFactory.GetInstance<Application>().ActiveCell;
    }

    /// <summary>
    /// Excel application's selection.
    /// </summary>
    /// <returns>Excel application selection.</returns>
    public Range GetSelection()
    {
        // Selection may be a non-Range object, such as a shape, in which case null is returned.
        return PridaniaFactory.GetInstance<Application>().Selection as Range;
    }

    /// <summary>
    /// Check whether any active cell exists.
    /// </summary>
    /// <returns><c>true</c> if active excel sheet's cell exists, otherwise, <c>false</c>.</returns>
    public bool HasActiveCell()
    {
        return PridaniaFactory.GetInstance<Application>().ActiveCell != null;
    }

    private void OnWorkbookChanged()
    {
        // A workbook change is reported with null sheet and null range, so handlers must accept
        // both.
        _mSelectionChanged?.Invoke(null, null);
    }

    private void OnSheetSelectionChange(object sh, Range target)
    {
        _mSelectionChanged?.Invoke(sh, target);
    }

    private void UpdateRegistration(bool disposing)
    {
        // Subscribe only while at least one handler is present and not disposing; every other case
        // unsubscribes if subscribed.
        if (!disposing && _mSelectionChanged != null && _mSelectionChanged.GetInvocationList().Length != 0)
        {
            if (!_mRegistered)
            {
                PridaniaFactory.GetInstance<WorkbookWatcher>().AddWorkbookChangedHandler(OnWorkbookChanged);
                PridaniaFactory.GetInstance<Application>().SheetSelectionChange += OnSheetSelectionChange;
                _mRegistered = true;
            }
        }
        else if (_mRegistered)
        {
            PridaniaFactory.GetInstance<WorkbookWatcher>().RemoveWorkbookChangedHandler(OnWorkbookChanged);
            PridaniaFactory.GetInstance<Application>().SheetSelectionChange -= OnSheetSelectionChange;
            _mRegistered = false;
        }
    }

    /// <inheritdoc />
    public void Dispose()
    {
        // Disposing unsubscribes even when handlers are still registered.
        UpdateRegistration(true);
    }
}
