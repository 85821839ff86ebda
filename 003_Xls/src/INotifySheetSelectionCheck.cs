using Microsoft.Office.Interop.Excel;

/// <summary>
/// A ribbon handler told about the selection changes it asks for.
/// </summary>
internal interface INotifySheetSelectionCheck
{
    bool SheetSelectionChangeRequired(object sh, Range target);

    void SheetSelectionChange(object sh, Range target);
}
