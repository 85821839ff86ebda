/*
 * Base class for ribbon callback handlers. Each subclass is tagged with HandlerIdAttribute, and
 * the constructor copies that attribute's control ids and availability rule into HandlerId,
 * HandlerIds and Available. In their base form the virtual callbacks take an IRibbonControl,
 * release its COM reference and return a neutral value, so a subclass overrides only what its
 * controls need. OnInvalidateControl hands the attribute's ids to the Ribbon instance, and
 * AddWatcher connects library folder changes to that same invalidation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Model.Data;
using Pridania.Miriro.Common.Model.Library;
using Pridania.Miriro.Ppt.Base.Service;
using Microsoft.Office.Core;

namespace Pridania.Miriro.Ppt.Base.UI
{
    public abstract class Handler
    {
        /// <summary>
        /// Holds every watcher added through AddWatcher, so each one stays referenced for as long
        /// as the handler does.
        /// </summary>
        List<PridaniaTreeNodeSelectionWatcher> _watcher;
        public Handler()
        {
            ThisType = GetType();
            var idAtt = ThisType.Attribute<HandlerIdAttribute>();
            // Takes the first attribute id, or an empty string when the attribute is missing or
            // lists no ids; a handler tagged with ids "A" and "B" gets "A" here and both in
            // HandlerIds.
            this.HandlerId = idAtt != null && idAtt.ControlIds.Length > 0 ? idAtt?.ControlIds[0] : String.Empty;
            this.HandlerIds = idAtt != null && idAtt.ControlIds.Length > 0 ? idAtt?.ControlIds : new string[0];
            // Without the attribute, the cast yields the RibbonItemAvailable member whose value is
            // zero.
            this.Available = (RibbonItemAvailable) (idAtt?.Available ?? 0);

            _watcher = new List<PridaniaTreeNodeSelectionWatcher>();
        }

        List<PridaniaTreeNodeSelectionWatcher> Watcher => _watcher;

        protected void AddWatcher(LibraryProvider lib)
        {
            Watcher.Add(new PridaniaTreeNodeSelectionWatcher(lib));
            // Last() is the watcher just added, so each FolderChanged event it raises
            // re-invalidates this handler's controls.
            Watcher.Last().FolderChanged += OnInvalidateControl;
        }

        public RibbonItemAvailable Available { get; private set; }
        
        public string HandlerId { get; private set; }
        
        public string[] HandlerIds { get; private set; }
        
        protected internal Type ThisType { get; set; }

        /// <summary>
        /// Reads the ids from the attribute on the runtime type, not from HandlerIds, and passes
        /// all of them to the Ribbon instance's DoInvalidateControl.
        /// </summary>
        public virtual void OnInvalidateControl()
        {
            string[] ids = this.ThisType.Attribute<HandlerIdAttribute>().ControlIds;
            var ribbon = PridaniaFactory.GetInstance<Ribbon>();
            ribbon.DoInvalidateControl(ids);
        }

        /// <summary>
        /// Builds the resource key from the control id, so control "X" looks up "X_ScreenTip". The
        /// COM reference is released after the lookup, so the caller must not use control
        /// afterwards.
        /// </summary>
        public virtual string ScreenTip(IRibbonControl control)
        {
            string text = UiStrings.GetResourceManager().GetString($"{control.Id}_ScreenTip");
            if (control != null)
            {
                Marshal.ReleaseComObject(control);
            }
            return text;
        }

        public virtual string SuperTip(IRibbonControl control)
        {
            string text = UiStrings.GetResourceManager().GetString($"{control.Id}_SuperTip");
            if (control != null)
            {
                Marshal.ReleaseComObject(control);
            }
            return text;
        }

        /// <summary>
        /// Returns false only when there is no active presentation and Available is
        /// MustHavePresentation; every other combination yields true.
        /// </summary>
        public virtual bool IsAvailable(IRibbonControl control)
        {
            bool state = true;

            if (!PridaniaFactory.GetInstance<PresentationService>().HasActivePresentation && Available == RibbonItemAvailable.MustHavePresentation)
            {
                state = false;
            }

            Marshal.ReleaseComObject(control);
            return state;
        }

        /// <summary>
        /// This callback and the ones after it only release the COM reference and return false,
        /// empty text, zero or EmptyPassed. An override that calls base must finish with control
        /// before doing so.
        /// </summary>
        public virtual bool GetChecked(IRibbonControl control)
        {
            if (control != null)
            {
                Marshal.ReleaseComObject(control);
            }
            return false;
        }

        public virtual void SetChecked(IRibbonControl control, bool @checked)
        {
            if (control != null)
            {
                Marshal.ReleaseComObject(control);
            }
        }

        public virtual OnActionResult OnAction(IRibbonControl control)
        {
            if (control != null)
            {
                Marshal.ReleaseComObject(control);
            }

            return OnActionResult.EmptyPassed;
        }

        public virtual OnActionResult DDOnAction(IRibbonControl control, string id, int index)
        {
            if (control != null)
            {
                Marshal.ReleaseComObject(control);
            }

            return OnActionResult.EmptyPassed;
        }

        public virtual void OnChange(IRibbonControl control, string text)
        {
            if (control != null)
            {
                Marshal.ReleaseComObject(control);
            }
        }

        public virtual string GetText(IRibbonControl control)
        {
            if (control != null)
            {
                Marshal.ReleaseComObject(control);
            }

            return string.Empty;
        }

        public virtual int GetItemCount(IRibbonControl control)
        {
            if (control != null)
            {
                Marshal.ReleaseComObject(control);
            }

            return 0;
        }

        public virtual string GetItemLabel(IRibbonControl control, int index)
        {
            if (control != null)
            {
                Marshal.ReleaseComObject(control);
            }

            return string.Empty;
        }

        public virtual string GetSelectedItemID(IRibbonControl control)
        {
            if (control != null)
            {
                Marshal.ReleaseComObject(control);
            }

            return string.Empty;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class HandlerIdAttribute : Attribute
    {
        public readonly string[] ControlIds;
        /// <summary>
        /// Stays Always when the params-only constructor is used.
        /// </summary>
        public readonly RibbonItemAvailable Available = RibbonItemAvailable.Always;

        public HandlerIdAttribute(params string[] handlerIds)
        {
            this.ControlIds = handlerIds;
        }

        public HandlerIdAttribute(RibbonItemAvailable available, params string[] controlIds)
        {
            this.ControlIds = controlIds;
            this.Available = available;
        }
    }
}
