/*
 * Base class for ribbon callback handlers. The constructor reads HandlerIdAttribute from the
 * concrete subclass and keeps its control ids and availability. The virtual callbacks give default
 * answers that subclasses override, and each default releases the IRibbonControl COM reference it
 * receives before returning. Invalidate asks the shared Ribbon to refresh the controls listed on
 * the attribute.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Localization;
using Pridania.Miriro.Xls.Base.UI;

internal abstract class RibbonHandlerBase : IDisposable
{
    private RibbonItemAvailable available;
    private string controlId;
    private string[] controlIds;
    private Type handlerType;

    internal RibbonHandlerBase()
    {
        // GetType returns the runtime subclass, so the attribute is looked up on the derived
        // handler rather than on this base class.
        SetHandlerType(GetType());
        HandlerIdAttribute attribute = AttributeExtensions.Attribute<HandlerIdAttribute>(GetHandlerType(), false);
        // Without the attribute, or with an empty id list, the handler gets an empty control id
        // and an empty id array, and availability defaults to Always.
        SetControlId(attribute != null && attribute.ControlIds.Length != 0 ? attribute.ControlIds[0] : string.Empty);
        SetControlIds(attribute != null && attribute.ControlIds.Length != 0 ? attribute.ControlIds : new string[0]);
        SetAvailable(attribute != null ? attribute.Available : RibbonItemAvailable.Always);
    }

    internal RibbonItemAvailable GetAvailable()
    {
        return available;
    }

    private void SetAvailable(RibbonItemAvailable value)
    {
        available = value;
    }

    internal string GetControlId()
    {
        return controlId;
    }

    private void SetControlId(string value)
    {
        controlId = value;
    }

    internal string[] GetControlIds()
    {
        return controlIds;
    }

    private void SetControlIds(string[] value)
    {
        controlIds = value;
    }

    protected internal Type GetHandlerType()
    {
        return handlerType;
    }

    private void SetHandlerType(Type value)
    {
        handlerType = value;
    }

    internal virtual void Invalidate()
    {
        // The ids are read afresh from the attribute on the handler type, not from the array
        // stored at construction.
        string[] ids = AttributeExtensions.Attribute<HandlerIdAttribute>(GetHandlerType(), false).ControlIds;
        PridaniaFactory.GetInstance<Ribbon>().DoInvalidateControl(ids);
    }

    internal virtual string GetScreenTip(IRibbonControl control)
    {
        string screenTip = null;
        ResourceProxy resources = PridaniaFactory.TryGetInstance<ResourceProxy>();
        // If no ResourceProxy is registered, the tip stays null.
        if (resources != null)
        {
            screenTip = resources.ScreenTip(control);
        }
        Marshal.ReleaseComObject(control);
        return screenTip;
    }

    internal virtual string GetSuperTip(IRibbonControl control)
    {
        string superTip = null;
        ResourceProxy resources = PridaniaFactory.TryGetInstance<ResourceProxy>();
        if (resources != null)
        {
            superTip = resources.SuperTip(control);
        }
        Marshal.ReleaseComObject(control);
        return superTip;
    }

    internal virtual bool GetEnabled(IRibbonControl control)
    {
        bool enabled = true;
        // The button is disabled only when no workbook is open and the handler is marked
        // MustHaveWorkBook. Every other case stays enabled.
        if (!PridaniaFactory.GetInstance<WorkbookWatcher>().HasWorkbook() && GetAvailable() == RibbonItemAvailable.MustHaveWorkBook)
        {
            enabled = false;
        }
        Marshal.ReleaseComObject(control);
        return enabled;
    }

    internal virtual bool GetPressed(IRibbonControl control)
    {
        Marshal.ReleaseComObject(control);
        return false;
    }

    internal virtual void OnToggle(IRibbonControl control, bool pressed)
    {
        Marshal.ReleaseComObject(control);
    }

    internal virtual OnActionResult OnAction(IRibbonControl control)
    {
        Marshal.ReleaseComObject(control);
        return OnActionResult.EmptyPassed;
    }

    internal virtual string GetKeyTip(IRibbonControl control)
    {
        Marshal.ReleaseComObject(control);
        return string.Empty;
    }

    /// <summary>
    /// Does nothing here; subclasses that hold resources override it.
    /// </summary>
    public virtual void Dispose()
    {
    }
}
