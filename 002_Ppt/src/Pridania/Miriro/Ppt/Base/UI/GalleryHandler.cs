/*
 * Default ribbon gallery callbacks for subclasses to override. Each method releases the COM
 * reference of the passed ribbon control through Marshal.ReleaseComObject and returns a fixed
 * value: image shown, label hidden, no description or item image, and OnActionResult.EmptyPassed
 * for actions. A subclass that still uses the control after calling a base method may find it
 * already released.
 */
using System.ComponentModel.Composition;
using System.Runtime.InteropServices;
using Pridania.Miriro.Common;
using Pridania.Miriro.Ppt.Model;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Application = Microsoft.Office.Interop.PowerPoint.Application;

namespace Pridania.Miriro.Ppt.Base.UI
{
    public abstract class GalleryHandler : Handler
    {
        public virtual OnActionResult OnAction(IRibbonControl control, string selectedId, int selectedIndex)
        {

            Marshal.ReleaseComObject(control);
            return OnActionResult.EmptyPassed;
        }

        public virtual bool GetShowImage(IRibbonControl control)
        {
            bool actionResult = true;

            Marshal.ReleaseComObject(control);
            return actionResult;
        }

        public virtual bool GetShowLabel(IRibbonControl control)
        {

            bool actionResult = false;
          
            Marshal.ReleaseComObject(control);
            return actionResult;
        }

        public virtual string GetDescription(IRibbonControl control)
        {
            Marshal.ReleaseComObject(control);
            return null;

        }

        public virtual object GetItemImage(IRibbonControl control, int index)
        {
            Marshal.ReleaseComObject(control);
            return null;
        }


    }



}
