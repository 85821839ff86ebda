using System.Runtime.InteropServices;
using Microsoft.Office.Core;

/// <summary>
/// Ribbon handler releasing ribbon control COM objects.
/// </summary>
internal class ReleaseComHandler : RibbonHandlerBase
{
    /// <summary>
    /// Content of the ribbon control, asked by the ribbon's getContent callback; here it releases the control's COM object.
    /// </summary>
    /// <param name="control">Ribbon control instance.</param>
    /// <returns>Always <c>null</c>.</returns>
    internal virtual string GetContent(IRibbonControl control)
    {
        // Releases the runtime wrapper for the control, so the control must not be used after this
        // call.
        Marshal.ReleaseComObject(control);
        return null;
    }
}
