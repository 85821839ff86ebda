using System.Runtime.InteropServices;
using Microsoft.Office.Core;

/// <summary>
/// Ribbon handler releasing ribbon control COM objects.
/// </summary>
internal class ReleaseComHandler : RibbonHandlerBase
{
    /// <summary>
    /// Release COM object of ribbon control.
    /// </summary>
    /// <param name="control">Ribbon control instance.</param>
    /// <returns>Always <c>null</c>.</returns>
    internal virtual string ReleaseControl(IRibbonControl control)
    {
        Marshal.ReleaseComObject(control);
        return null;
    }
}
