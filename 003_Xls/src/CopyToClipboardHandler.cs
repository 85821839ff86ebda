/*
 * Ribbon handler for the copyToClipboard control id; it is always enabled and, on action, calls
 * WorkbookClipboardExporter.CopyActiveWorkbookToClipboard and reports EmptyPassed.
 */
using Pridania.Miriro.Xls.Base.UI;
using Microsoft.Office.Core;

[HandlerId(new string[] { "copyToClipboard" })]
internal sealed class CopyToClipboardHandler : RibbonHandlerBase
{
	public CopyToClipboardHandler()
	{
	}

	internal override bool GetEnabled(IRibbonControl control)
	{
		return true;
	}

	internal override OnActionResult OnAction(IRibbonControl control)
	{
		OnActionResult result = OnActionResult.EmptyPassed;
		WorkbookClipboardExporter.CopyActiveWorkbookToClipboard();
		return result;
	}
}
