/*
 * Supplies fallback results for ribbon callbacks that derived handlers do not override. Each
 * virtual method releases the passed COM control with Marshal.ReleaseComObject and then returns a
 * fixed value: EmptyPassed for actions, visible true, pressed false, zero items, and null for
 * text, items and labels. An override that does not call the base method skips this release.
 */
using System.Runtime.InteropServices;

using Pridania.Miriro.Xls.Base.UI;
using Microsoft.Office.Core;

internal abstract class ActionHandlerDefaults : RibbonHandlerBase
{
    /// <summary>
    /// selectedId and selectedIndex are ignored here. Only the control is released.
    /// </summary>
    internal virtual OnActionResult InvokeAction(IRibbonControl control, string selectedId, int selectedIndex)
    {
        Marshal.ReleaseComObject(control);
        return OnActionResult.EmptyPassed;
    }

    internal virtual bool GetDefaultVisible(IRibbonControl control)
    {
        var visible = true;
        Marshal.ReleaseComObject(control);
        return visible;
    }

    internal virtual bool GetDefaultPressed(IRibbonControl control)
    {
        var pressed = false;
        Marshal.ReleaseComObject(control);
        return pressed;
    }

    internal virtual string GetDefaultText(IRibbonControl control)
    {
        Marshal.ReleaseComObject(control);
        return null;
    }

    internal virtual int GetDefaultItemCount(IRibbonControl control)
    {
        var count = 0;
        Marshal.ReleaseComObject(control);
        return count;
    }

    internal virtual object GetDefaultItem(IRibbonControl control, int index)
    {
        Marshal.ReleaseComObject(control);
        return null;
    }

    internal virtual string GetDefaultItemLabel(IRibbonControl control, int index)
    {
        Marshal.ReleaseComObject(control);
        return null;
    }
}
