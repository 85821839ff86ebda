using Microsoft.Office.Interop.Excel;

/// <summary>
/// A ribbon handler told about each selection change on a sheet.
/// </summary>
internal interface INotifySheetSelectionChanged
{
    void SheetSelectionChange(object sh, Range target);
}
