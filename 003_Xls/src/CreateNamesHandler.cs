/*
 * Ribbon handler for the createNames control id; it is always enabled, and its action runs
 * ExcelHelpers.CreateNamesFromHeaders on the Excel application, then invalidates the
 * createNamesCheck control so the ribbon re-queries that control's state.
 */
using Pridania.Miriro.Common;
using Pridania.Miriro.Xls.Base.UI;
using Microsoft.Office.Core;
using Excel = Microsoft.Office.Interop.Excel;

[HandlerId(new string[] { "createNames" })]
internal sealed class CreateNamesHandler : RibbonHandlerBase
{
	public CreateNamesHandler()
	{
	}

	internal override bool GetEnabled(IRibbonControl control)
	{
		return true;
	}

	internal override OnActionResult OnAction(IRibbonControl control)
	{
		OnActionResult result = OnActionResult.EmptyPassed;
		ExcelHelpers.CreateNamesFromHeaders(PridaniaFactory.GetInstance<Excel.Application>());
		PridaniaFactory.GetInstance<Ribbon>().DoInvalidateControl("createNamesCheck");
		return result;
	}
}
