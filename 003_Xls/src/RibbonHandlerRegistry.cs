using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Pridania.Miriro.Xls.Base.UI;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Utils;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;

/// <summary>
/// Initializer for all ribbon handlers.
/// </summary>
internal sealed class RibbonHandlerRegistry : IDisposable
{
    /// <summary>
    /// Construct instance of initializer.
    /// </summary>
    internal RibbonHandlerRegistry()
    {
        // Handler types must be loaded before subscribing, because OnWorkbookChanged enumerates
        // _mHandlerTypes.
        InitializeHandlerTypes();
        PridaniaFactory.GetInstance<WorkbookWatcher>().AddWorkbookChangedHandler(OnWorkbookChanged);
        PridaniaFactory.GetInstance<ExcelSheetContext>().RegisterSelectionHandler(NotifySheetSelectionChanged);
    }

    /// <summary>
    /// List of all handler types.
    /// </summary>
    private List<Type> _mHandlerTypes;

    /// <summary>
    /// Check wheter all ribbon handlers are initialized.
    /// </summary>
    private bool _allHandlersInitialized = false;

    /// <summary>
    /// List of initialized ribbon handlers with ids on ribbon controls.
    /// </summary>
    private Dictionary<RibbonHandlerBase, HandlerIdAttribute> _mHandlers;

    /// <summary>
    /// Get list of all handler types.
    /// </summary>
    /// <returns>List of all handler types.</returns>
    internal List<Type> GetHandlerTypes()
    {
        return _mHandlerTypes;
    }

    /// <summary>
    /// Check wheter all ribbon handlers are initialized.
    /// </summary>
    /// <returns><c>true</c> if all handlers are initialized, otherwise <c>false</c>.</returns>
    internal bool IsInitialized()
    {
        return _allHandlersInitialized;
    }

    /// <summary>
    /// Get initialized ribbon handlers with ids on ribbon controls.
    /// </summary>
    /// <returns>Initialized ribbon handlers.</returns>
    protected internal Dictionary<RibbonHandlerBase, HandlerIdAttribute> GetHandlers()
    {
        return _mHandlers;
    }

    /// <summary>
    /// Collect all handler types and reset the initialized handlers.
    /// </summary>
    /// <returns>The current instance.</returns>
    internal RibbonHandlerRegistry InitializeHandlerTypes()
    {
        // Only types in this assembly are scanned. Resetting _mHandlers drops existing instances
        // without disposing them.
        _mHandlerTypes = PridaniaFactory.LoadableTypes(GetType().Assembly).Where(e => e.HasAttribute<HandlerIdAttribute>(false)).ToList();
        _mHandlers = new Dictionary<RibbonHandlerBase, HandlerIdAttribute>();
        return this;
    }

    /// <summary>
    /// Get or create ribbon handler instance based on ribbon control identifier.
    /// </summary>
    /// <param name="control">Ribbon control instance.</param>
    /// <returns>Instance of handler responsible for ribbon control.</returns>
    internal RibbonHandlerBase GetHandler(IRibbonControl control)
    {
        // Ids starting with the Optix tag are matched by prefix; all other ids must match a listed
        // control id exactly.
        return control.Id.StartsWith(BqTags.OptixButtonIdTag) ? 
            GetOrCreateOptixHandlerInstance(control) : 
            GetOrCreateHandlerInstanceById(control);
    }

    /// <summary>
    /// Get or create ribbon handler instance based on control identifier.
    /// </summary>
    /// <param name="control">Ribbon control instance.</param>
    /// <returns>Instance of handler responsible for ribbon control.</returns>
    private RibbonHandlerBase GetOrCreateHandlerInstanceById(IRibbonControl control)
    {
        RibbonHandlerBase result = null;
        // FirstOrDefault on a dictionary returns a default pair with a null Key when nothing
        // matches, hence the Key null check.
        var handlerEntry = _mHandlers.FirstOrDefault(h => h.Value.ControlIds.Contains(control.Id));

        if (handlerEntry.Key == null)
        {
            // If several types list the same control id, the first in load order wins.
            var handlerType = _mHandlerTypes.FirstOrDefault(h => h.HasAttribute<HandlerIdAttribute>(false) &&
                                                                 h.Attribute<HandlerIdAttribute>(false).ControlIds
                                                                     .Contains(control.Id));
            if (handlerType != null)
            {
                result = PridaniaFactory.CreateInstance<RibbonHandlerBase>(handlerType);
                _mHandlers.Add(result, handlerType.Attribute<HandlerIdAttribute>(false));
            }
        }
        else
            result = handlerEntry.Key;
        return result;
    }

    /// <summary>
    /// Get or create Optix ribbon handler instance based on control identifier.
    /// </summary>
    /// <param name="control">Ribbon control instance.</param>
    /// <returns>Instance of handler responsible for ribbon control.</returns>
    private RibbonHandlerBase GetOrCreateOptixHandlerInstance(IRibbonControl control)
    {
        RibbonHandlerBase result;
        // For an id of tag + "Abc" + tag + "1", the parts are ["Abc", "1"] and handlerName is tag
        // + "Abc". An id equal to the tag alone leaves no parts, and indexing [0] throws.
        var controlParts = control.Id.Split(new[] {BqTags.OptixButtonIdTag}, StringSplitOptions.RemoveEmptyEntries);
        var handlerName = BqTags.OptixButtonIdTag + controlParts[0];
        // This is a prefix match, so any registered id beginning with handlerName selects that
        // handler.
        var handlerEntry = _mHandlers.FirstOrDefault(h => h.Value.ControlIds.Any(e => e.StartsWith(handlerName)));

        if (handlerEntry.Key == null)
        {
            var handlerType = _mHandlerTypes.FirstOrDefault(h => h.HasAttribute<HandlerIdAttribute>(false) && h.Attribute<HandlerIdAttribute>(false).ControlIds.Any(e => e.StartsWith(handlerName)));

            if (handlerType != null)
            {
                result = PridaniaFactory.CreateInstance<RibbonHandlerBase>(handlerType);
                _mHandlers.Add(result, handlerType.Attribute<HandlerIdAttribute>(false));
            }
            else
            {
                result = null;
            }
        }
        else
        {
            result = handlerEntry.Key;
        }

        return result;
    }


    /// <summary>
    /// Get or create ribbon handler instance based on handler type.
    /// </summary>
    /// <param name="handlerType">Type of handler.</param>
    /// <returns>Instance of handler responsible for ribbon control.</returns>
    private RibbonHandlerBase GetOrCreateHandlerInstanceByType(Type handlerType)
    {
        var handlerEntry = _mHandlers.FirstOrDefault(h => h.Key.GetHandlerType() == handlerType);
        RibbonHandlerBase result;

        if (handlerEntry.Key == null)
        {
            result = PridaniaFactory.CreateInstance<RibbonHandlerBase>(handlerType);
            _mHandlers.Add(result, handlerType.Attribute<HandlerIdAttribute>(false));
        }
        else
           result = handlerEntry.Key;
        return result;
    }

    /// <summary>
    /// Initialize all ribbon handlers.
    /// </summary>
    private void InitializeAllHandlers()
    {
        // Only handlers marked MustHaveWorkBook are created eagerly; the rest are created on their
        // first ribbon callback.
        foreach (var h in _mHandlerTypes.Where(e => e.GetCustomAttribute<HandlerIdAttribute>().Available ==
                                                    RibbonItemAvailable.MustHaveWorkBook))
        {
            GetOrCreateHandlerInstanceByType(h).Invalidate();
        }

        // The flag is set after the loop, so if Invalidate throws, the next workbook change
        // retries the whole loop.
        _allHandlersInitialized = true;
    }

    /// <summary>
    /// Initialize all ribbon handlers once a workbook changes.
    /// </summary>
    private void OnWorkbookChanged()
    {
        // Runs only on the first workbook change after construction.
        if (!IsInitialized())
        {
            InitializeAllHandlers();
        }
    }

    /// <inheritdoc />
    public void Dispose()
    {
        _mHandlerTypes.Clear();
        foreach (var item in _mHandlers)
        {

            // Handlers are disposed before the dictionary is cleared, while references to them
            // still exist.
            item.Key.Dispose();
        }

        _mHandlers.Clear();

    }

    private void NotifySheetSelectionChanged(object Sh, Range target)
    {
        foreach (var item in _mHandlers)
        {
            var sheetSelection = item.Key as INotifySheetSelectionCheck;
            // A handler implementing INotifySheetSelectionCheck is called only when its check
            // agrees. It never takes the plain path, even if it also implements
            // INotifySheetSelectionChanged.
            if (sheetSelection != null && sheetSelection.SheetSelectionChangeRequired(Sh, target))
            {
                // Errors are logged per handler, so one failing handler does not stop the others.
                Execute.Call(() => sheetSelection.SheetSelectionChange(Sh, target), Execute.CatchMode.Log);
            }
            else
            {
                var notifySheetSelectionChanged = item.Key as INotifySheetSelectionChanged;
                if (sheetSelection == null && notifySheetSelectionChanged != null)
                {
                    Execute.Call(() => notifySheetSelectionChanged.SheetSelectionChange(Sh, target), Execute.CatchMode.Log);
                }
            }
        }
    }
}
