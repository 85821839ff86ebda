/*
 * Ribbon handler registered as "SelectionChangedExample" with
 * RibbonItemAvailable.MustHaveWorkBook, returning a fixed screen tip.
 */
using Pridania.Miriro.Xls.Base.UI;
using Microsoft.Office.Core;

[HandlerId(RibbonItemAvailable.MustHaveWorkBook, "SelectionChangedExample")]
internal sealed class SelectionChangedExampleHandler
    : RibbonHandlerBase
{
    internal override string GetScreenTip(IRibbonControl control) => "test-selectedId-1";
}
