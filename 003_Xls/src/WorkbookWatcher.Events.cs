/*
 * Subscribes to the Excel application's workbook activation and deactivation events when
 * constructed, and calls RefreshActiveWorkbook once at that point. Dispose removes the same
 * handlers from the application that PridaniaFactory returns.
 */
using Pridania.Miriro.Common;
using Microsoft.Office.Interop.Excel;

/// <summary>
/// Follows Excel's workbook activation.
/// </summary>
internal sealed partial class WorkbookWatcher
{
    public WorkbookWatcher()
    {
        var application = PridaniaFactory.GetInstance<Application>();
        application.WorkbookActivate += OnWorkbookActivated;
        application.WorkbookDeactivate += OnWorkbookDeactivated;
        RefreshActiveWorkbook();
    }

    public void Dispose()
    {
        var application = PridaniaFactory.GetInstance<Application>();
        application.WorkbookActivate -= OnWorkbookActivated;
        application.WorkbookDeactivate -= OnWorkbookDeactivated;
    }
}
