/*
 * A ribbon handler applies list validation named by the rest of the clicked control's Id, then
 * reports EmptyPassed.
 */
using Pridania.Miriro.Common;
using Pridania.Miriro.Xls.Base.UI;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;

using System.Windows.Forms;

[HandlerId("_ApplyDataValidation_")]
internal sealed class ApplyDataValidationHandler : RibbonHandlerBase
{
    internal override OnActionResult OnAction(IRibbonControl control)
    {
        OnActionResult result = OnActionResult.EmptyPassed;
        // Drops the first 21 characters of the Id; an Id shorter than that makes Substring throw.
        ExcelHelpers.ApplyListValidation(control.Id.Substring(21, control.Id.Length - 21));
        return result;
    }
}
