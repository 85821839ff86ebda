/*
 * Handles the ReportManager ribbon control: its action fills the template slides, then reports an
 * empty passed result.
 */
using Pridania.Miriro.Xls.Base.UI;
using Microsoft.Office.Core;

/// <summary>
/// Report manager ribbon handler.
/// </summary>
[HandlerId(new[] { "ReportManager" })]
internal sealed class ReportManagerHandler : RibbonHandlerBase
{
    /// <inheritdoc />
    internal override OnActionResult OnAction(IRibbonControl control)
    {
        var result = OnActionResult.EmptyPassed;
        SlideTemplateFiller.FillTemplateSlides();
        return result;
    }
}
